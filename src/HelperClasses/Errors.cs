/*
 * Shows an error message box whose text adds the exception, including its stack trace, after the
 * given message.
 */
using System;

namespace GfxUI.HelperClasses
{
    public class Errors
    {
        static public void ErrorMessageBox(string msg, Exception ex) 
        {
            System.Windows.MessageBox.Show(msg +
            "\n\n\nStack Trace:\n\n" + ex,
            "Intel(R) Graphics properties - Error"); 
        }
        static public void ShowExceptionDialog(Exception ex)
        {
        }
    }
}
