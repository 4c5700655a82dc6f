/*
 * License provider that grants a full or a trial license, based on a registration string read from
 * the current user's registry. At design time the registry string is compared with two fixed keys,
 * and the matching license key is saved into the license context. At run time only that saved key
 * is checked. A trial license, in either mode, first calls RecallByTrial, which opens the trial
 * dialog, and any other key yields null.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace SYROBEX
{
    internal class MyLicenseProvider : LicenseProvider
    {
		#region IEEE_LicenseProvider Members

        /// <summary>
        /// ѕолучить лицензию
        /// </summary>
        /// <param name="context">ƒопонительный контекст</param>
        /// <param name="type">“ип элемента управлени€</param>
        /// <param name="instance">Ёкземпл€р элемента управлени€</param>
        /// <param name="allowExceptions">¬озможность исключений</param>
        public override License GetLicense( LicenseContext context, Type type,
                                            object instance, bool allowExceptions )
        {
            //ѕолучаем регистрационный код
			string regKey = this.GetRegKey();

			//≈сли был запрос на лицензию к дизайнеру формы
            if(context.UsageMode == LicenseUsageMode.Designtime)
            {
                //ѕроверим на регистрационный код
				if(regKey == "DESIGNER-LICENSE-KEY-PLACEHOLDER")
                {
                    //«ан€середина
                    context.SetSavedLicenseKey( type, "FULL-LICENSE-KEY-PLACEHOLDER" );

					//ќтдаем лицензию компилируемому коден
                    return new MyLicense(false);
                }
				else if(regKey == "TRIAL-LICENSE-KEY-PLACEHOLDER")
                {
					// Saving the key at design time lets the runtime branch recognise it later
					// through GetSavedLicenseKey.
					context.SetSavedLicenseKey( type, "Trial" );

					this.RecallByTrial();

					return new MyLicense( true );
                }

            }
            else
            {
				// At run time the registry is not read for the decision; only the key saved into
				// the context counts.
				string licKey = context.GetSavedLicenseKey( type, null );
				if(licKey == "FULL-LICENSE-KEY-PLACEHOLDER")
				{
					return new MyLicense( false );
				}
				else if(licKey == "Trial")
				{
					this.RecallByTrial();
					return new MyLicense( true );
				}
            }

            // Null means no license was granted.
            return null;
        }

        private void RecallByTrial()
        {
            System.Random rand = new Random();

			// Random.Next(0, 1) excludes its upper bound and so returns only 0, which means the
			// trial dialog opens on every trial check.
			if(rand.Next( 0, 1 ) == 0)
			{
				using(Dialogs.TrialForm dialog = new SYROBEX.Dialogs.TrialForm())
					dialog.ShowDialog();
			}
        }

        /// <summary>
        /// Returns null when the registry value is missing or is not a string.
        /// </summary>
        private string GetRegKey()
        {
            Object value = null;

            //¬ыходим если ошибка - ошибка в лицензии
            value = Registry.GetValue("HKEY_CURRENT_USER\\Software\\AldeLor\\MathExpressionEditorLight", "reg", null);
            if(value == null || value is string == false)
                return null;

            return value as string;
        }
		#endregion
	}
}
