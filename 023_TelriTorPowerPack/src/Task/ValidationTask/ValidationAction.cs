/*
 * The checks the validation task can run, numbered in bands: below 100 for expression checks, the
 * 100s for files and the 200s for folders. Each Description attribute carries the display text.
 */
using System;
using System.ComponentModel;

namespace TelriTor.PowerPack.Task.ValidationTask
{
    public enum ValidationAction
    {
        [Description("Check SSIS expression (true or false)")]
        CheckSsisExpression = 0,
        [Description("Validate Regular Expression (true or false)")]
        CheckRegularExpression = 10,
        [Description("Check if file exists (Single file or pattern)")]
        CheckFileExists = 100,
        [Description("Check file property")]
        CheckFileProperty = 101,
        [Description("Check if folder exists (Single file or pattern)")]
        CheckFolderExists = 200,
        [Description("Check folder property")]
        CheckFolderProperty = 201
    }
}
