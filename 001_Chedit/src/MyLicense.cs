/*
 * A License subclass that only records whether it is a trial; it holds no resources, so Dispose
 * does nothing, and it returns a fixed key string.
 */
using System.ComponentModel;

namespace Chedit
{
    /// <summary>
    /// License of the chart editor, full or trial.
    /// </summary>
    class MyLicense : License
    {
        private bool isTrial;

        public MyLicense(bool isTrial)
        {
            this.isTrial = isTrial;
        }

        public bool IsTrial
        {
            get { return isTrial; }
        }

        public override string LicenseKey
        {
            get { return "00000000-0000-0000-0000-000000000000"; }
        }

        public override void Dispose()
        {
        }
    }
}
