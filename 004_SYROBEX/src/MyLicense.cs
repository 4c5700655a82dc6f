/*
 * Holds a trial flag for a License object. The constructor writes the flag both to the instance
 * and to a static field shared by all code, and Dispose resets only the instance flag to trial.
 */
using System.ComponentModel;

using SYROBEX.MathTree;
using SYROBEX.BaseShape;
using System.Windows.Forms;

namespace SYROBEX
{
    #region License
    class MyLicense : License
    {
        private bool istrial = true;
        public static bool IsTrial = true;

        public MyLicense(bool ist)
        {
            istrial = ist;
            IsTrial = ist;
        }

        public override string LicenseKey
        {
            get
            {
                return "00000000-0000-0000-0000-000000000000";
            }
        }

        public bool Istrial
        {
            get { return istrial; }
        }

        public override void Dispose()
        {
            istrial = true;
        }

    }
    #endregion
}
