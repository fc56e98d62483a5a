/*
 * SSIS task that parses XML text using the path-mapping flow of the parser base class. A new task
 * is preloaded with a sample XML document as the direct source value and a serialized set of seven
 * mappings, all targeting MESSAGE. Running it unchanged therefore reports each mapped value as an
 * info event. DeserializeParserSetting supplies the IParserTask implementation that the base class
 * casts to when it turns TargetSettings back into settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using TelriTor.Common.Xml.Parser;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.XmlParserTask
{
    [DtsTask(
        TaskContact = "Xml Parser Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        DisplayName = "ZS Xml Parser Task",
        UITypeName = "TelriTor.PowerPack.Task.XmlParserTask.XmlParserTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS150",
        IconResource = "TelriTor.PowerPack.Resources.Task.XmlParserTask.ico"
    )]
    [Guid("24D822E8-01EE-4F62-9014-B8AB823C3B3F")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class XmlParserTask : ParserTaskBase, IParserTask
    {
        bool _isInited = true;

        public XmlParserTask()
            : base("ZS Xml Parser Task", "TelriTor.PowerPack.Task.XmlParserTask.XmlParserTask")
        {
            // Runs after the base constructor has set the access mode to DirectValue, so the
            // sample text below is the source the task reads by default.
            this.InitSample();
        }

        private void InitSample()
        {
            this.SourceDirectValue = @"<?xml version='1.0' encoding='UTF-8' ?>
                <CountryInfo CountryCode='IN'>
                    <CityInfo CityCode='BLR' />    
                    <Departments>
                        <Department DepartmentID='123' Status='A' List=''>
                        </Department>
                        <Department DepartmentID='456' Status='A'>
                                <Description>Kannada Department</Description>
                            </Department>
                        <Department DepartmentID='678' Status='A'>
                        </Department>
                    </Departments>    
                    <Enrollments>
                        <Enrollment>
                            <Student StudentId='112'>
                                <Name>Alex Doe</Name>
                                <DepartmentId>123</DepartmentId>
                            </Student>
                        </Enrollment>
                        <Enrollment>
                            <Student StudentId='113'>
                                <Name>Sam</Name>                
                            </Student>
                        </Enrollment>
                    </Enrollments>    
                </CountryInfo>
                ";


            // Paths use XPath-like steps, selecting attributes with @ and filtering with
            // predicates such as [@Id = '2']. For example, CountryInfo/CityInfo/@CityCode points
            // at the CityCode attribute, which is BLR in the sample.
            XmlParserSetting setting = new XmlParserSetting();
            setting.Mappings.Add(new XmlParserMapping { Path = "CountryInfo/Enrollments/Enrollment/Student/@StudentId", Target = "MESSAGE", Description = "Var column in grid" });
            setting.Mappings.Add(new XmlParserMapping { Path = "CountryInfo/Enrollments/Enrollment/Student/Name", Target = "MESSAGE", Description = "Var column in grid" });
            setting.Mappings.Add(new XmlParserMapping { Path = "CountryInfo/Enrollments/Enrollment/Student/DepartmentId", Target = "MESSAGE", Description = "Var column in grid" });
            setting.Mappings.Add(new XmlParserMapping { Path = "CountryInfo/Enrollments/Enrollment/Student/HireInfo/@hireDate", Target = "MESSAGE", Description = "Var column in grid" });
            setting.Mappings.Add(new XmlParserMapping { Path = "CountryInfo/Enrollments/Network[@Id = '2']/Member[@Id = '3']", Target = "MESSAGE", Description = "Var column in grid" });
            setting.Mappings.Add(new XmlParserMapping { Path = "CountryInfo/Enrollments/Network[@Id = '2']/Member/@Alias", Target = "MESSAGE", Description = "Var column in grid" });
            setting.Mappings.Add(new XmlParserMapping { Path = "CountryInfo/CityInfo/@CityCode", Target = "MESSAGE", Description = "Var column in grid" });

            // TargetSettings holds the settings only as this serialized XML string;
            // DeserializeParserSetting reverses it at execution time.
            TargetSettings = XmlHelper.Serialize(setting);
        }

        /// <summary>
        /// Must read the format that XmlHelper.Serialize writes for XmlParserSetting. The base
        /// class then gives the returned settings the variable setter and the source.
        /// </summary>
        public IParserSetting DeserializeParserSetting(string tgtSettings)
        {
            return XmlHelper.DeserializeFromString<XmlParserSetting>(tgtSettings);
        }
    }
}
