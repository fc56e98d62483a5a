/*
 * Carries the data for a confirmation prompt: the user's input, the operation name and how many
 * objects it affects, all set through the constructor.
 */
namespace TelriTor.Common.ConsoleApp
{
    public class ConfirmPromptRequest
    {  
        public string Input;      
        public string Operation;
        int _AffectedObj;

        public ConfirmPromptRequest(string input, string operation, int cnt)
        {
            AffectedObj = cnt;
            Input = input;        
            Operation = operation;
        }

        public int AffectedObj { get { return _AffectedObj; } set { _AffectedObj = value; } }
    }
}
