/*
 * Supplies the MongoDB query examples. GetExamples builds a new list on each call. Its sixteen
 * entries run 10 to 13, 08, 16, 14, 15, then 03, 01, 02, 09, 04, 06, 05, 07, and that list order,
 * not the method numbering, is the order returned. Every example is built the same way: a title, a
 * description and a query text are passed to ExampleInfo, with ExamplesBase.SetQueryAccessMode as
 * its click command.
 */
using System.Collections.Generic;
using TelriTor.Common;

namespace TelriTor.MongoDB
{
    public class MongoDBExamples : ExamplesBase, IExamples
    {
        public List<ExampleInfo> GetExamples()
        {
            // The methods are private and reached only through this list. Moving an entry changes
            // where that example appears, and a new example method must be added here to be
            // returned at all.
            return new List<ExampleInfo>()
            {
                Example10(), Example11(), Example12(), Example13(), Example08(), Example16(), Example14(), Example15(),
                Example03(), Example01(), Example02(), Example09(), Example04(), Example06(), Example05(), Example07()
            };
        }

        private ExampleInfo Example01()
        {
            string description = "";
            string query = "";
            // The click command is the shared static handler on ExamplesBase, so a click on any
            // example goes through the same method.
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example02()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example03()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example04()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example05()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example06()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example07()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example08()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example09()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example10()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example11()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example12()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example13()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example14()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example15()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }

        private ExampleInfo Example16()
        {
            string description = "";
            string query = "";
            return new ExampleInfo("", description, query) { ClickCommand = ExamplesBase.SetQueryAccessMode };
        }
    }
}
