// Stand-in for CommandDocument of the legacy MongoDB driver (MongoDB.Driver.Legacy), which no
// registry serves here. A command is a BSON document whose first element names it; the served
// driver (MongoDB.Driver 2.x) runs it as a BsonDocumentCommand.
using System.Collections.Generic;
using MongoDB.Bson;

namespace MongoDB.Driver
{
    public class CommandDocument : BsonDocument
    {
        public CommandDocument()
        {
        }

        public CommandDocument(string name, BsonValue value) : base(name, value)
        {
        }

        public CommandDocument(BsonDocument document) : base(document.Elements)
        {
        }

        public CommandDocument(Dictionary<string, object> dictionary) : base(dictionary)
        {
        }
    }
}
