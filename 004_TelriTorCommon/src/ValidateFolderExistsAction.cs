/*
 * Checks whether a folder exists at the given path and passes the result, with a message naming
 * the path, to the base boolean validation against the expected value.
 */
namespace TelriTor.Common
{
    public class ValidateFolderExistsAction : BooleanValidationActionBase,IValidationAction
    {
        string _filepath;
        bool _forFolder;
        public ValidateFolderExistsAction(string filepath, bool recursive, bool expected)
            : base(Web.MatchOperator.Eq, expected)
        {
            _forFolder = recursive;
            _filepath = filepath;
        }

        public void Validate()
        {
            bool fileExists = FileHelper.FolderExists(_filepath);
            Validate(fileExists, "Folder does not exist. Path: " + _filepath);
        }
    }
}
