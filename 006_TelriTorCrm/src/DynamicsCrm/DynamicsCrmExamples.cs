/*
 * Builds the fixed catalogue of sample queries for the CRM source. Each private method pairs a
 * title, the statement text a user would type, and an argument XML document carrying that
 * statement. GetExamples gathers all twenty-three in numbered order. The argument XML uses the
 * queryinfo namespace, wraps the statement in CDATA and may add Top, IncludeColumnNames or
 * NativeQuery elements. Every example assigns the same inherited SetQueryAccessMode as its click
 * command.
 */
using System.Collections.Generic;
using TelriTor.Common;

namespace TelriTor.Crm.DynamicsCrm
{
    public class DynamicsCrmExamples : ExamplesBase, IExamples
    {
        /// <summary>
        /// Multi-line help text kept verbatim so its line breaks and numbered steps survive. It
        /// describes exporting a query from the Advanced Find screen as FetchXML and pasting it
        /// into the query editor.
        /// </summary>
        private const string FetchxmlHelpUrl = @"To build custom FetxhXML 
1. Login to your Dynamics CRM Portal
2. Click on Advanced Find icon (Found next to the search textbox)
3. Once done building query, Click on Download FetchXML icon. Copy that XML into Query editor of Dynamics CRM Source.

For more information about FetchXML query syntax check below links : 
https://msdn.microsoft.com/en-us/library/gg328117.aspx
https://msdn.microsoft.com/en-us/library/gg328332.aspx

For complete syntax and validation rule for FetchXML check below XSD
https://msdn.microsoft.com/en-us/library/gg309405.aspx
";
        public DynamicsCrmExamples()
        {
        }

        /// <summary>
        /// Builds a new list on each call, ordered by example number rather than by the declaration
        /// order below. A new example needs both its method and an entry here to appear.
        /// </summary>
        public List<ExampleInfo> GetExamples()
        {
            return new List<ExampleInfo>()
            {
                Example1_SelectAll(),
                Example2_Top10(),
                Example3_SelectColumns(),
                Example4_SelectTop10(),
                Example5_SelectTop10NamedCaseInsensitive(),
                Example6_SelectWhere(),
                Example7_SelectWhereAnd(),
                Example8_SelectWhereOr(),
                Example9_SelectAndOrCombined(),
                Example10_SelectIncExcOperator(),
                Example11_SelectGtLtOperator(),
                Example12_SelectLikeMatchFirstChars(),
                Example13_SelectLikeMatchLastChars(),
                Example14_SelectLikeMatchAnyChars(),
                Example15_SelectLikeMatch3Chars(),
                Example16_SelectLikeNotMatchFirstChars(),
                Example17_SelectLikeNotMatchLastChars(),
                Example18_SelectLikeNotMatchAnyChars(),
                Example19_StandardQueryNullValues(),
                Example20_CreateRecordsBySqlInsert(),
                Example21_CreateRecordsBySqlInsertAndSelect(),
                Example22_CreateRecordBySqlInsertBulkValues(),
                Example23_UpdateRecordBySqlUpdate(),
            };
        }

        /// <summary>
        /// Update sample: the where clause on name limits which account rows receive the new
        /// description. The CDATA body ends with a line break before it closes.
        /// </summary>
        private ExampleInfo Example23_UpdateRecordBySqlUpdate()
        {
            var title = "Update Record using SqlUpdate";
            var sqlStatement = @"update account set description = 'edit testing using sql update' where name = 'ABC Ltd.'";
            // In a verbatim string each doubled quote yields one quote character, so the namespace
            // attribute comes out properly quoted in the XML.
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo""><Statement><![CDATA[update account set description = 'edit testing using sql update' where name = 'ABC Ltd.'
]]></Statement></Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Single-row insert with no trailing select; IncludeColumnNames is set to false in the
        /// argument XML.
        /// </summary>
        private ExampleInfo Example20_CreateRecordsBySqlInsert()
        {
            var title = "Create Records using SqlInsert";
            var sqlStatement = @"insert into account(name,description) values('ABC Ltd.','1st record')";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <IncludeColumnNames>false</IncludeColumnNames>
  <Statement><![CDATA[insert into account(name,description) values('ABC Ltd.','1st record')]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Insert followed by a select in one statement, filtered on the same name as the inserted
        /// row. IncludeColumnNames is true here, unlike Example20.
        /// </summary>
        private ExampleInfo Example21_CreateRecordsBySqlInsertAndSelect()
        {
            var title = "Create Records using SqlInsert, also return newly inserted value";
            var sqlStatement = @"insert into account(name,description) values('DEF Inc.','2nd record') select name,description from account where name = 'DEF Inc.'";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <IncludeColumnNames>true</IncludeColumnNames>
  <Statement><![CDATA[insert into account(name,description) values('DEF Inc.','2nd record') select name,description from account where name = 'DEF Inc.']]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Multi-row insert: each parenthesised tuple after values is one new account, two here.
        /// The trailing select joins both names with or so it covers both new rows.
        /// </summary>
        private ExampleInfo Example22_CreateRecordBySqlInsertBulkValues()
        {
            var title = "Create Records using SqlInsert bulk upload";
            var sqlStatement = @"insert into account(name,description) values('GHI Prv.','stage record'),('JKL And Sons','2nd record') select name,description from account where name = 'GHI Prv.' or name = 'JKL And Sons'";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <IncludeColumnNames>true</IncludeColumnNames>
  <Statement><![CDATA[insert into account(name,description) values('GHI Prv.','stage record'),('JKL And Sons','2nd record') select name,description from account where name = 'GHI Prv.' or name = 'JKL And Sons']]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// not like with % on both sides excludes any name containing E anywhere. A name with E in
        /// the middle is dropped, while one with no E is kept.
        /// </summary>
        private ExampleInfo Example18_SelectLikeNotMatchAnyChars()
        {
            var title = "Select top 10 where column contains not match the value anywhere";
            var sqlStatement = @"select top 10  * from account where name not like '%E%'
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10  * from account where name not like '%E%'
]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// not like '%E' excludes names ending in E. A name ending in E is dropped, while one that
        /// only starts with E is kept.
        /// </summary>
        private ExampleInfo Example17_SelectLikeNotMatchLastChars()
        {
            var title = "Select top 10 where column contains not match the value first few characters";
            var sqlStatement = @"select top 10  * from account where name not like '%E'
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10  * from account where name not like '%E'
]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// not like 'E%' excludes names whose first character is E, the inverse of Example12.
        /// </summary>
        private ExampleInfo Example16_SelectLikeNotMatchFirstChars()
        {
            var title = "Select top 10 where column contains not match the value first few characters";
            var sqlStatement = @"select top 10  * from account where name not like 'E%'
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10  * from account where name not like 'E%'
]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// 'E%E' needs E at both ends with anything between them, so EASE matches while EAST does
        /// not.
        /// </summary>
        private ExampleInfo Example15_SelectLikeMatch3Chars()
        {
            var title = "Select top 10 where column match the value first and last few characters";
            var sqlStatement = @"select top 10  * from account where name like 'E%E'
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10  * from account where name like 'E%E']]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// '%E%' matches E at any position, including the first or last character.
        /// </summary>
        private ExampleInfo Example14_SelectLikeMatchAnyChars()
        {
            var title = "Select top 10 where column contains match the value anywhere";
            var sqlStatement = @"select top 10  * from account where name like '%E%'
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10  * from account where name like '%E%']]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// '%E' matches only names whose last character is E.
        /// </summary>
        private ExampleInfo Example13_SelectLikeMatchLastChars()
        {
            var title = "Select top 10 where column contains match the value first few characters";
            var sqlStatement = @"select top 10  * from account where name like '%E'
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10  * from account where name like '%E']]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// 'E%' matches names whose first character is E; the % wildcard stands for zero or more
        /// characters.
        /// </summary>
        private ExampleInfo Example12_SelectLikeMatchFirstChars()
        {
            var title = "Select top 10 where column contains match the value first few characters";
            var sqlStatement = @"select top 10  * from account where name like 'E%'";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10  * from account where name like 'E%']]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// The &gt; and &lt; in the where clause are why statements sit in CDATA: written bare
        /// inside XML, the &lt; would be read as markup.
        /// </summary>
        private ExampleInfo Example11_SelectGtLtOperator()
        {
            var title = "Select top 10 where > and < used";
            var sqlStatement = @"select top 10 * from contact where employees > 10 or employees < 5
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10 * from contact where employees > 10 or employees < 5]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// in (10, 500) matches a value equal to either listed number, and not in (5) matches any
        /// value other than 5. The two tests are joined with or.
        /// </summary>
        private ExampleInfo Example10_SelectIncExcOperator()
        {
            var title = "Select top 10 where IN and NOT IN used";
            var sqlStatement = @"select top 10 * from contact where employees in (10, 500) or employees not in (5)
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10 * from contact where employees in (10, 500) or employees not in (5)]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Mixes and and or in one where clause on the same column.
        /// </summary>
        private ExampleInfo Example9_SelectAndOrCombined()
        {
            var title = "Select top 10 where multiple column is matching value";
            var sqlStatement = @"select top 10 * from contact where employees in (10, 500) and employees = 10 or employees = 5
";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10 * from contact where employees > 10 and employees < 5 or employees = 300
]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Two equality tests joined by or, so a row passes when employees is 10 or when it is 500.
        /// </summary>
        private ExampleInfo Example8_SelectWhereOr()
        {
            var title = "Select top 10 where column is matching value";
            var sqlStatement = @"select top 10 * from contact where employees = 10 or employees = 500
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10 * from contact where employees = 10 or employees = 500]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Same two equality tests as Example8, but joined by and, so both must hold on the same
        /// row.
        /// </summary>
        private ExampleInfo Example7_SelectWhereAnd()
        {
            var title = "Select top 10 where column is matching value";
            var sqlStatement = @"select top 10 * from contact where employees = 10 and employees = 500
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10 * from contact where employees = 10 and employees = 500]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Simplest filtered query: one equality test plus a top 10 limit written inside the
        /// statement.
        /// </summary>
        private ExampleInfo Example6_SelectWhere()
        {
            var title = "Select top 10 where column is matching value";
            var sqlStatement = @"select top 10 * from contact where employees = 10
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10 * from contact where employees = 10]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Keywords are written in mixed case (SeLect tOp); apart from that the argument statement
        /// is identical to Example4's.
        /// </summary>
        private ExampleInfo Example5_SelectTop10NamedCaseInsensitive()
        {
            var title = "Select top 10 with named paramater name";
            var sqlStatement = @"SeLect tOp 10 * from contact
 ";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[SeLect tOp 10 * from contact]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// The row limit is given inline as top 10 in the statement, unlike Example2, which passes
        /// it as a separate Top element.
        /// </summary>
        private ExampleInfo Example4_SelectTop10()
        {
            var title = "Select only first 10 records";
            var sqlStatement = @"select top 10 * from contact
sql
";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select top 10 * from contact]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Names the single column employees in the select list instead of *.
        /// </summary>
        private ExampleInfo Example3_SelectColumns()
        {
            var title = "Select only few records";
            var sqlStatement = @"select employees from contact";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select employees from contact]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// The statement carries no limit; the Top element in the argument XML holds the value 10
        /// alongside it.
        /// </summary>
        private ExampleInfo Example2_Top10()
        {
            var title = "Select only first 10 records with parameter";
            var sqlStatement = @"select * from contact";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Top>10</Top>
  <Statement><![CDATA[select * from contact]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Baseline query: every column of contact, with no filter and no limit.
        /// </summary>
        private ExampleInfo Example1_SelectAll()
        {
            var title = "Select all records";
            var sqlStatement = @"select * from contact";
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[select * from contact]]></Statement>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }

        /// <summary>
        /// Native FetchXML sample: the statement begins with a fetchxml line followed by the fetch
        /// document. The argument XML repeats that document, without the first line, inside
        /// NativeQuery/FetchXml. The fetch selects only the name and description attributes of
        /// account.
        /// </summary>
        private ExampleInfo Example19_StandardQueryNullValues()
        {
            var title = "Select Query with null values";
            // Doubled quotes become single quote characters in the verbatim string, so attributes
            // such as returntotalrecordcount come out as valid quoted XML.
            var sqlStatement = @"fetchxml
<fetch version=""1.0"" output-format=""xml-platform"" mapping=""logical"" distinct=""false"" returntotalrecordcount=""true"" no-lock=""false"">
  <entity name=""account"">
    <attribute name=""name"" />
    <attribute name=""description"" />
</entity>
</fetch>";

            // NativeQuery declares the queryinfo namespace again. FetchXml holds the fetch
            // document in its own CDATA, so its tags stay text rather than becoming child elements
            // of the argument XML.
            var argumentValues = @"<Query xmlns=""http://telritor.com/contract/queryinfo"">
  <Statement><![CDATA[fetchxml
<fetch version=""1.0"" output-format=""xml-platform"" mapping=""logical"" distinct=""false"" returntotalrecordcount=""true"" no-lock=""false"">
  <entity name=""account"">
    <attribute name=""name"" />
    <attribute name=""description"" />
</entity>
</fetch>]]></Statement>
  <NativeQuery xmlns=""http://telritor.com/contract/queryinfo"">
    <FetchXml><![CDATA[<fetch version=""1.0"" output-format=""xml-platform"" mapping=""logical"" distinct=""false"" returntotalrecordcount=""true"" no-lock=""false"">
  <entity name=""account"">
    <attribute name=""name"" />
    <attribute name=""description"" />
</entity>
</fetch>]]></FetchXml>
  </NativeQuery>
</Query>";
            return new ExampleInfo(title, sqlStatement, argumentValues)
            {
                ClickCommand = SetQueryAccessMode,
            };
        }
    }
}
