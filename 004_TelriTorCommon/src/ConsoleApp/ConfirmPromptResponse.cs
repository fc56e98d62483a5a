/*
 * Holds the user's answer to a confirmation prompt as a ResponseType value.
 */
namespace TelriTor.Common.ConsoleApp
{
    public class ConfirmPromptResponse
    {       
        public ResponseType Response;
    }
}
