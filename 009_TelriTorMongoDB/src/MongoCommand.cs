/*
 * Holds one command's target and options as public fields. The argument text, raw document text
 * and JSON flag are private, set together through SetArgs and read back through their getters.
 */
using System;

namespace TelriTor.MongoDB
{
    [Serializable]
    public class MongoCommand
    {
        public MongoCommandType scope;
        public string db;
        public string table;
        public string filter;
        public bool safe;
        private string _args;
        private string _rawDoc;
        private bool _isJson;

        public string GetArgs()
        {
            return _args;
        }

        public string GetRawDoc()
        {
            return _rawDoc;
        }

        public bool GetJsonFlag()
        {
            return _isJson;
        }

        /// <summary>
        /// All three values are replaced in one call, so updating the arguments also requires
        /// passing the raw document and the flag.
        /// </summary>
        public void SetArgs(string argsDoc, string rawDoc, bool isCmdJson)
        {
            _args = argsDoc;
            _isJson = isCmdJson;
            _rawDoc = rawDoc;
        }
    }
}
