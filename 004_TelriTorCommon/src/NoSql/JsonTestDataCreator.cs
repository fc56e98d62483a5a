/*
 * Generates sample order documents as JSON text for tests. GetJson fills one fixed order template
 * from per-index sample values that DataHelper.GetSampleValues supplies, and can wrap date and
 * number fields in function calls. GetTestDocumentsEx builds a batch of those documents as
 * PartitionDocument objects. GetXml wraps one document in a root element and passes it to a
 * converter the caller supplies. DateFunction and NumberFunction are shared settings read on every
 * GetJson call, so set them before generating documents.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common.Data;

namespace TelriTor.Common.NoSql
{

    public class JsonTestDataCreator
    {
        public bool DoNotOutputNullAttribute;
        /// <summary>
        /// When non-empty, each date field is written as DateFunction("value") instead of a bare
        /// quoted string; an empty value leaves the plain quoted date.
        /// </summary>
        public string DateFunction = "";
        /// <summary>
        /// Works like DateFunction but for numeric fields: a name such as N turns a quantity of 5
        /// into N(5), and an empty value leaves the bare number.
        /// </summary>
        public string NumberFunction = "";
        protected List<PartitionDocument> GetTestDocumentsEx(
          bool createErrorData = false,
          int maxRows = 10,
          Func<string, object> parseJson = null)
        {
            List<PartitionDocument> partitionDocumentList = new List<PartitionDocument>();
            // Normal batches use indexes 1 through maxRows. In error mode a single document is
            // made with index maxRows + 1; for example, maxRows 10 gives one error document with
            // index 11, which does not overlap a normal batch of the same size.
            int firstIndex = 1;
            if (createErrorData)
            {
                firstIndex = maxRows + 1;
                Console.WriteLine("This batch will create error records for BadFileScenario: " + maxRows.ToString());
                maxRows = 1;
            }
            for (int index = firstIndex; index < firstIndex + maxRows; ++index)
            {
                string json = this.GetJson(index, createErrorData, false, 4194304);
                // With a parser, the document holds the parsed object; otherwise it holds the raw
                // JSON string. No Record is attached in either case.
                if (parseJson != null)
                {
                    partitionDocumentList.Add(new PartitionDocument(parseJson(json), (Record)null));
                }
                else
                {
                    partitionDocumentList.Add(new PartitionDocument((object)json, (Record)null));
                }
            }
            return partitionDocumentList;
        }
        public string GetXml(Func<string, string> convertFunction, long i, bool createError = false)
        {
            // The JSON text is placed inside the root element without being parsed, and producing
            // real XML is left entirely to convertFunction.
            string json = this.GetJson(i, createError, false, 4194304);
            return convertFunction("<root>" + json + "</root>");
        }
        public string GetJson(long i, bool createError = false, bool largeDoc = false, int bytes = 4194304)
        {
            string template = "\r\n  {\r\n\"Order\": {\r\n\"OrderType\": \"ORDER_NEW\",\r\n\"AccountId\": [\"1000\"],\r\n\"OrdId\": [\"2017111810e31\"],\r\n\"Session\": \"SessionId-1159E\",\r\n\"CusOrdRef\": {\r\n\"CustOrderRef\": \"MyCoolOrderReference-123\"\r\n},\r\n\"ExecutionParams\": {\r\n\"ClientOmsInfo\": {\r\n\"AppName\": \"TelriTor\",\r\n\"ClientAppVerNum\": \"1.23\",\r\n\"ClientOrderId\": \"b0d8d36e-213f-493f-87be-bf5ddbcb3d19\",\r\n\"SerialNumber\": \"10\",\r\n\"OrderType\": \"ORDER_NEW\",\r\n\"OrderSubType\": \"NEW_ONLY_CAN_PARTIAL\",\r\n\"OrderDateTime\": {DateFuncStart}\"{Value4}\"{DateFuncEnd},\r\n\"LocalOrderDateTime\": {DateFuncStart}\"{Value4}\"{DateFuncEnd},\r\n\"ClientTag\": [\"Tag1\",\"Tag2\"]\r\n}\r\n}\r\n},\r\n\"TriggerCondition\": {\r\n\"Condition\": {\r\n\"PxCond\": {\r\n\"Direction\": \"UpDirection\",\r\n\"TriggerType\": \"TriggerOnBid\",\r\n\"TriggerPrice\": {NumberFuncStart}100{NumberFuncEnd}\r\n}\r\n}\r\n},\r\n\"InstrumentId\": {\r\n\"RawInstrSym\": \"RawInstrSym_{Id}_ORDNEW\",\r\n\"ExchName\": \"EXCHANGE1\",\r\n\"SecId\": \"5796\",\r\n\"SecIdType\": \"SecTypeExchangeCode\"\r\n},\r\n\"SorInfo\": {\r\n\"SorIdsMapping\": [{\r\n\"SsorId\": \"Sorid1\",\r\n\"Quantity\": {NumberFuncStart}100{NumberFuncEnd},\r\n\"ClientTag\": [\"ClientSorTag1\",\r\n\"ClientSorTag3\",\r\n\"ClientSorTag2\"\r\n]\r\n},\r\n{\r\n\"SsorId\": \"Sorid2\",\r\n\"Quantity\": {NumberFuncStart}102{NumberFuncEnd},\r\n\"ClientTag\": [\"ClientSorTag4\"]\r\n}\r\n]\r\n},\r\n\"Qty\": {NumberFuncStart}{Number}{NumberFuncEnd},\r\n\"Px\": {NumberFuncStart}2517.00{NumberFuncEnd},\r\n\"Validity\": \"DAY\",\r\n\"Routing\": \"DIRECT\",\r\n\"LargeDoc\": \"{LargeDoc}\",\r\n\"TranRefId\": \"TranRefId{Id}\",\r\n\"RefId3\": \"{Value1}\",\r\n\"RefId5\": \"{Value2}\",\r\n\"RefId7\": \"{Value3}\",\r\n\"CompleteDate\": {DateFuncStart}\"{Value4}\"{DateFuncEnd},\r\n\"UpdateDate\": {DateFuncStart}\"{UpdateDate}\"{DateFuncEnd}\r\n}";
            string text, value1, value2, value3, value4;
            int number;
            // Fills the sample text, four values and a number for this index. The index is
            // narrowed to int, so an index outside the Int32 range makes Convert.ToInt32 throw
            // OverflowException.
            DataHelper.GetSampleValues(Convert.ToInt32(i), out text, out value1, out value2, out value3, out value4, out number, createError, true);
            string dateFuncStart = string.IsNullOrEmpty(DateFunction) ? string.Empty : DateFunction + "(";
            string dateFuncEnd = string.IsNullOrEmpty(DateFunction) ? string.Empty : ")";
            string numberFuncStart = string.IsNullOrEmpty(NumberFunction) ? string.Empty : NumberFunction + "(";
            string numberFuncEnd = string.IsNullOrEmpty(NumberFunction) ? string.Empty : ")";
            // Every index divisible by 4 (such as 4 or 8) gets an empty UpdateDate, and all other
            // indexes get the fixed timestamp, so a batch mixes blank and filled dates.
            string updateDate = i % 4L == 0L ? "" : "2017-11-18T10:31:00";
            // With largeDoc, the LargeDoc text is right-padded with 'x' to a total of bytes
            // characters, and PadRight leaves longer text unchanged. The function markers are
            // replaced last and become empty strings when no function is set, which leaves plain
            // JSON.
            return template.Replace("{LargeDoc}", largeDoc ? text.PadRight(bytes, 'x') : text)
                .Replace("{Id}", i.ToString())
                .Replace("{Value1}", value1)
                .Replace("{Value2}", value2)
                .Replace("{Value3}", value3)
                .Replace("{Value4}", value4)
                .Replace("{Number}", number.ToString())
                .Replace("{UpdateDate}", updateDate)
                .Replace("{DateFuncStart}", dateFuncStart)
                .Replace("{DateFuncEnd}", dateFuncEnd)
                .Replace("{NumberFuncStart}", numberFuncStart)
                .Replace("{NumberFuncEnd}", numberFuncEnd);
        }
    }
}
