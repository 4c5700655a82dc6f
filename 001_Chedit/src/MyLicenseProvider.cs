/*
 * Grants the component a license from a registry value at design time and from the saved license
 * key at run time. At design time a matching registry value is recorded as the saved key, which
 * the runtime branch later checks. A full key gives a non-trial license, "Trial" gives a trial
 * license after the trial dialog, and anything else gives null.
 */
using System.ComponentModel;
using System;
using SYROBEX.Dialogs;

namespace Chedit
{
    class MyLicenseProvider : LicenseProvider
    {
        // Return an instance of the MyLicense class if a valid
        // license key is passed to it.
        public override License GetLicense(LicenseContext context,
        Type type, object instance, bool allowExceptions)
        {
            // GetRegKey returns null when the value is absent or not a string, so neither key
            // matches and the method falls through to null.
            string regKey = GetRegKey();

            if (context.UsageMode == LicenseUsageMode.Designtime)
            {
                // Validate the key during design time.
                // Check the validity of the key.
                if (regKey == "REGISTRATION_KEY_PLACEHOLDER")
                {
                    context.SetSavedLicenseKey(type, "LICENSE_KEY_PLACEHOLDER");
                    return new MyLicense(false);
                }
                if (regKey == "TRIAL_REGISTRATION_KEY_PLACEHOLDER")
                {
                    context.SetSavedLicenseKey(type, "Trial");
                    RecallByTrial();
                    return new MyLicense(true);
                }               
            }
            else
            {
                // Validate the clear key at runtime.
                string licKey = context.GetSavedLicenseKey(type, null);

                // Check the validity of the key.
                if(licKey == "LICENSE_KEY_PLACEHOLDER")
                {
                    return new MyLicense(false);
                }
                // This matches the key saved by the design-time trial branch.
                if(licKey == "Trial")
                {
                    RecallByTrial();
                    return new MyLicense(true);
                }
            }
            return null;
        }

        private void RecallByTrial()
        {
            Random rand = new Random();
            if (0 == rand.Next(0, 1))
            {
                // The form is shown modally and disposed once ShowDialog returns.
                using (TrialForm trial = new TrialForm())
                {
                    trial.ShowDialog();
                }
            }
        }

        private string GetRegKey()
        {
            object Result = null;

            Result = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\AldeLor\\Chedit", "reg", null);

            if ((Result == null) || (!(Result is string)))
            {
                return null;
            }

            return (Result as string);
        }
    }
}
