namespace Chedit
{
    /// <summary>
    /// Tells the user that this is a trial copy; the formula editor's dialog.
    /// </summary>
    class TrialForm : SYROBEX.Dialogs.TrialForm
    {
    }
}
