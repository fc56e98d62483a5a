/*
 * Supplies the catalogue of Excel usage examples: GetExamples builds a list of twenty ExampleInfo
 * entries, one from each private builder method. Every builder follows the same pattern, passing
 * an empty first argument, a title and a description, and setting ClickCommand to the same
 * SetQueryAccessMode handler, so entries differ only in their text. The list order in GetExamples,
 * not the order the methods are declared in, sets the order callers receive. Descriptions are
 * verbatim strings, so their line breaks and indentation reach the caller as written.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Office.Excel;

namespace TelriTor.Office.Excel
{
    public class ExcelExamples : ExamplesBase, IExamples
    {
        public ExcelExamples() { }

        /// <summary>
        /// A new list and new entries are built on each call, so callers may change the result
        /// without affecting later calls; adding an example means writing a builder and inserting
        /// its call here at the wanted position.
        /// </summary>
        public List<ExampleInfo> GetExamples()
        {
            return new List<ExampleInfo>
                {
                    CreateExcelExamplesGrp(),
                    CopyFromOtherAsvItema(), 
                    InsertFromOtherScreens(), 
                    BulkInsertFromOtherScreens(), 
                    bigGridOffsetExample(), 
                    OffsetExample(), 
                    BulkUpdateExecSqlTaskOnly(), 
                    BulkInsertExecSqlTaskOnly(),
                    BulkInsertMulti(), 
                    BulkInsertMulti2(), 
                    BulkUpdateMulti(),
                    CreateTableAutomatically(), 
                    DropTableBeforeInsert(), 
                    TruncateTableBeforeInsertWithoutTable(), 
                    ExpandRepTable01(), 
                    ExpandRepTable02(), CalcTableExample(), CombinationOfTableAndOffsetQuery(),
                    ReadUseSpecificStartRowEndColumn(), 
                    ReadSpecificRangeviaOffsetquery()
                };
        }


        /// <summary>
        /// Describes clearing an existing destination before writing by running a DROP TABLE
        /// statement in a pre-SQL Execute SQL Task, using SampleData2 as the sample table.
        /// </summary>
        private ExampleInfo DropTableBeforeInsert()
        {
            string title = "Bulk Insert Demo To Other Dest (Drop Table before Insert)";
            string desc = @"Typical usecase: 
Everytime you wanted to write to existing table just add PRE-SQL Execution Task in package and write SQL to drop table before insert using Execute SQL Task

SQL Example
DROP TABLE IF EXISTS SampleData2
";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Describes reading a table that does not start in A1 by first offsetting to its location.
        /// </summary>
        private ExampleInfo CombinationOfTableAndOffsetQuery()
        {

            string title = "Select subset table using Offset Address ";
            string desc = @"Typical usecase: 
- Some Excel data does not start in A1 and you need to read Table next to coordinate. Here we will first Offset to location and then ";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }



        /// <summary>
        /// Describes clearing only part of a sheet, such as a row or horizontal range, by combining
        /// an Offset query with the Truncate table option.
        /// </summary>
        private ExampleInfo TruncateTableBeforeInsertWithoutTable()
        {
            string title = "Truncate range (row or horizontal range) before writing to offset (Clear only specific range)";
            string desc = @"Typical usecase: 
When you wanted clear some portion of excel sheet use 'Offset' query and 'Truncate table' options";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }


        /// <summary>
        /// Describes reading a subset of a sheet whose data does not start at A1 or lacks a header
        /// row, then writing it to another location or another file.
        /// </summary>
        private ExampleInfo CopyFromOtherAsvItema()
        {
            string title = "Select subset excel and write to other excel Demo";
            string desc = @"Typical usecase: 
When your excel data is not starting at A1 (or first row does not have header) and you just wanted take subset of excel data and write to other location Or even different excel file";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// This entry and the bulk variant below share the same description text; only the titles
        /// tell them apart.
        /// </summary>
        private ExampleInfo InsertFromOtherScreens()
        {

            string title = "Insert Demo To Other Dest";
            string desc = @"Typical usecase: 
Select online data insert into excel file Example can query BC screen and write to Excel.";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        private ExampleInfo BulkInsertFromOtherScreens()
        {
            string title = "Bulk Insert Demo To Other Dest";
            string desc = @"Typical usecase: 
Select online data insert into excel file Example can query BC screen and write to Excel.";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }




        /// <summary>
        /// Describes moving a query result away from A1 with an offset query; the sample shows the
        /// hardcoded value form *VALUE(B1).
        /// </summary>
        private ExampleInfo OffsetExample()
        {
            string title = "Offset Example";
            string desc = @"Typical usecase: 
- When your SSIS source query output does not start from A1 you can can use offset to move query result 
- Provide offset query: 
- *VALUE(B1)  Hardcoded value";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Describes enabling the Big Grid flag so offsets that land beyond the workbook's existing
        /// rows don't fail with an out-of-bounds cell error.
        /// </summary>
        private ExampleInfo bigGridOffsetExample()
        {
            string title = "Tall grid - larger than number of rows in Excel file";
            string desc = @"Typical usecase: 
- If you use Offset query which result in cell not exists in Excel. You will get error stating cell index outside of boundary. To avoid this problem enable (Big Grid flag)";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Describes emulating bulk update: Excel rows are updated by a pre-SQL execution task,
        /// after which any connection type can serve as destination.
        /// </summary>
        private ExampleInfo BulkUpdateExecSqlTaskOnly()
        {
            string title = "Bulk Update using Pre-SQL Execution and Any Destination";
            string desc = @"Typical usecase: 
- SSIS Originally doesn't support bulk update (Only Bulk Insert is Available). 
- This is Alternative option where Excel rows are updated using Pre-SQL execution task first and then use any connection type for dest. 

Download End-To-End Example Here: ";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Same approach as the plain bulk update example, shown for mixed data types: integer,
        /// decimal, string, date and datetime.
        /// </summary>
        private ExampleInfo BulkUpdateMulti()
        {
            string title = "Bulk Update using Pre-SQL Execution and Any Destination (Integer, Decimal, String, Date, DateTime)";
            string desc = @"Typical usecase: 
- SSIS Originally doesn't support bulk update (Only Bulk Insert is Available). 
- This is Alternative option where Excel rows are updated using Pre-SQL execution task first and then use any connection type for dest. 
- This sample shows bulkupdate for mix SSIS datatypes

Download End-To-End Example Here: ";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }


        /// <summary>
        /// The description is the title itself, so this entry shows no extra explanation.
        /// </summary>
        private ExampleInfo BulkInsertExecSqlTaskOnly()
        {

            string title = "Bulk Insert using Pre-SQL Execution and Any Destination";
            string desc = title;

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Describes a three-step one-to-many insert: insert into a main Excel file carrying a
        /// dynamic field, change the package connection string from that field during execution,
        /// then bulk insert through the dynamic connection.
        /// </summary>
        private ExampleInfo BulkInsertMulti()
        {
            string title = "Bulk Insert in Multi Column SUB Table Example (One to Many using Pre-Sql Exec Task)";
            string desc = @"Typical usecase: 
- SSIS Originally doesn't support bulk insert. 
- Mostly used when you want to insert in multiple table. This is Alternative to '2 Phase' refer to example (Select Subset and write elsewhere in excel)
1) First inserts into main empty Excel file (One file) Main File has dynamic field value
2) then alter connection string in SSIS using dynamic field in task you can alter connection while package execution
3) Finally do bulk insert using dynamic connection string

Download End-To-End Example Here: ";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Describes generating one Excel file per distinct value, for example per supplier name:
        /// the main file only supplies the distinct values, and each value produces its own file in
        /// the folder.
        /// </summary>
        private ExampleInfo BulkInsertMulti2()
        {

            string title = "Bulk Insert Multi Generates Parallel Excel Files (Pre-Sql Exec Task Only and No Dynamic Connection)";
            string desc = @"Typical usecase: 
- When you have same columns on same worksheet in multiple Excel file and you want to insert pass value and generate new file for each record in main table
- For example in below example supplier name is unique column used. First it will create main file. Then creates multiple file for each unique supplier name. Actually Its not main file. After main file multiple files are created in folder (i.e. main file is not used. Its just used to Distinct values. Official example specifies as main file).create table [Sheet1] and more exampel

Download End-To-End Example Here: http://downloads.example/demo.zip";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Describes turning on the property 'Generate CREATE TABLE Cmd (Experimental)' to get the
        /// effect of the create-table button of an SSIS destination.
        /// </summary>
        private ExampleInfo CreateTableAutomatically()
        {
            string title = "Create Table Automatically (SSIS Simulation)";
            string desc = @"Typical usecase: 
- On SSIS Destination Task there is a button to create the table. 
- You can do same in BPC with any SQL. Just Turn on property 'Generate CREATE TABLE Cmd (Experimental)' ";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Describes repeating each row by a count read from the sheet: with rows ABC 2 and XYZ 3,
        /// the output has ABC twice and XYZ three times, five rows in all.
        /// </summary>
        private ExampleInfo ExpandRepTable01()
        {

            string title = "Read Excel and Expand Rows based on particular Value (Timer Feature Demo)";
            string desc = @"Typical usecase: 
- Read Excel and Expand Rows based on particular value.
- \n =
- Sample Excel Data:
- EmployeeName	Count
- ABC	         2
- XYZ	            3
- \n=
- Output:
- EmployeeName	Count
- ABC	              2
- ABC	              2
- XYZ	                3
- XYZ	                3
- XYZ	                3";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Same output as the previous example, but the repeat count comes from an expression
        /// placed in a source column with the syntax '*EXPRESSION=rowCount'; here
        /// '*EXPRESSION=Count' again yields two ABC rows and three XYZ rows.
        /// </summary>
        private ExampleInfo ExpandRepTable02()
        {

            string title = "Read Excel and Expand Rows based on Expression (Timer Feature Demo)";
            string desc = @"Typical usecase: 
• Use an expression in source query to return how many times each row should be repeated
• Define the expression in any source column using this syntax: '*EXPRESSION=rowCount'
• Each row is output as many times as the result of 'rowCount'.
Sample Excel Data:\
EmployeeName	Count\
ABC	    = '*EXPRESSION=Count'\
XYZ	    = '*EXPRESSION=Count'\
\n =\
Output:\
EmployeeName	Count\
ABC	         2\
ABC	         2\
XYZ	            3\
XYZ	            3\
XYZ	            3\
";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }



        /// <summary>
        /// Describes selecting an exact subset through start and end column or row settings instead
        /// of an offset; tight column bounds also avoid the cost of deleting blank columns.
        /// </summary>
        private ExampleInfo ReadUseSpecificStartRowEndColumn()
        {

            string title = "Select specific Subset Table Testing Header Auto Detection and AutoDeleteBlank Column Multi levels";
            string desc = @"Typical usecase: 
- When you want exact Subset (Not using Offset) just Specify Range values in (StartColumn/EndColumn) or (StarRow/EndRow)
- 'Delete blank column takes overhead' for performance. To fix it use correct (StartColumn/EndColumn).";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Offset-query counterpart of the previous example, using range expressions such as
        /// MYRANGE(A1:B2) or HSUBRANGE(A1,2,5).
        /// </summary>
        private ExampleInfo ReadSpecificRangeviaOffsetquery()
        {

            string title = "Select specific Subset Table Testing Header Auto Detection and AutoDeleteBlank Column Multi levels (using Offset Query)";
            string desc = @"Typical usecase: 
- When you want specific Subset you can use offset query i.e. MYRANGE(A1:B2) or HSUBRANGE(A1,2,5). We support some FlexCel expressions http://www.tmssoftware.com/site/flxcelnetfunc.asp#OffAdr.";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// Describes reading calculated formula results by using Calc$ as the worksheet name, with
        /// TestCalculation.xlsx and sheet Sales$ as the sample.
        /// </summary>
        private ExampleInfo CalcTableExample()
        {
            string title = "Calculated Excel Sheet (Using File=TestCalculation.xlsx Sheet=Sales$)";
            string desc = @"Typical usecase: 
- When your Excel has formulas and you wanted output calculated value you can use Calc$ as worksheet name in query ";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }

        /// <summary>
        /// First entry in the list; its title and description are both the plain text Excel
        /// Examples.
        /// </summary>
        private ExampleInfo CreateExcelExamplesGrp()
        {
            string title = "Excel Examples";
            string desc = @"Excel Examples";

            return new ExampleInfo("", title, desc) { ClickCommand = SetQueryAccessMode };
        }


    }
}
