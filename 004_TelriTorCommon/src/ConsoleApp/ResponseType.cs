/*
 * Four answer values, numbered in order: Yes 0, No 1, Cancel 2, YesAll 3.
 */
using System.Windows.Forms;

namespace TelriTor.Common.ConsoleApp
{
    public enum ResponseType
    {
        Yes,
        No,
        Cancel,
        YesAll
    }
}
