/*
 * Defines the settings used to connect to Dynamics CRM and to read and write its data: endpoint,
 * token type, region, API, authentication, data access mode and write mode. Every member has an
 * explicit integer value. All but the write-mode enum attach a System.ComponentModel Description
 * that gives a readable label, and each region label also names that region's service host.
 */
using System.ComponentModel;

namespace TelriTor.Crm.DynamicsCrm
{
    public enum DynamicsCrmEndpointType
    {
        [Description("SOAP 2011 (CRM 2016, 2015, 2016, Office 365)")]
        Soap2011 = 0,
    }

    public enum DynamicsCrmTokenType
    {
        [Description("Password (WS-Trust)")] Password = 0,

        [Description("OAuth ClientCred (Use when MFA / 2FA is turned ON)")]
        OAuthClientCreds = 1
    }

    public enum DynamicsCrmRegion
    {
        /// <summary>
        /// Being zero, Unknown is the value of any region field that has not been assigned.
        /// </summary>
        [Description("<Don't Know>")] Unknown = 0,

        [Description("North America (NAM) [crm.dynamics.com]")]
        NorthAmerica = 1,

        [Description("North America 2 (US Gov GCC) [crm9.dynamics.com]")]
        NorthAmerica2 = 2,

        [Description("Europe, Middle East, Africa (EMEA/ EUR) [crm4.dynamics.com]")]
        EMEA = 3,

        [Description("Asia Pacific (APAC/ APJ) [crm5.dynamics.com]")]
        APAC = 4,

        [Description("Australia / Oceania (OCE) [crm6.dynamics.com]")]
        Oceania = 5,

        [Description("Japan (JPN) [crm7.dynamics.com]")]
        Japan = 6,

        [Description("South America (LATAM/ SAM) [crm2.dynamics.com]")]
        SouthAmerica = 7,

        [Description("India (IND) [crm8.dynamics.com]")]
        India = 8,

        [Description("Canada (CAN) [crm3.dynamics.com]")]
        Canada = 9,

        [Description("United Kingdom (UK/ GBR) [crm11.dynamics.com]")]
        UK = 10,

        [Description("France (FRA) [crm12.dynamics.com]")]
        France = 11,

        [Description("South Africa (ZAF) [crm14.dynamics.com]")]
        SouthAfrica = 12,

        [Description("United Arab Emirates (UAE) [crm15.dynamics.com]")]
        UAE = 13,

        [Description("Germany (GER)\t[crm16.dynamics.com]")]
        Germany = 14,

        [Description("Switzerland (CHE)\t[crm17.dynamics.com]")]
        Switzerland = 15,

        [Description("China (CHN) [crm.dynamics.cn]")]
        China = 16,

        [Description("Microsoft Cloud Germany (DEU)\t[crm.microsoftdynamics.de]")]
        GermanyCloud = 17,

        [Description("United States Government Community Cloud (US GCC) High [crm.microsoftdynamics.us]")]
        USGovCloud = 18
    }

    public enum DynamicsCrmApiType
    {
        [Description("SOAP v2011")] Soap2011 = 0,
        [Description("WebApi (BETA)")] WebApi = 1
    }

    public enum DynamicsCrmAuthType
    {
        [Description("Online Federation (for CRM Online 365) *** DEPRECATED (Use OAuth instead) ***")]
        OnlineFederation = 0,

        /// <summary>
        /// OAuth is declared second but numbered 3, so Enum.GetValues, which orders members by
        /// value, lists it after ActiveDirectory.
        /// </summary>
        [Description("OAuth (for CRM Online 365, On-Premises, Dataverse / CDS / PowerApps)")]
        OAuth = 3,

        [Description("Internet-facing deployment - IFD (On-Premises or Hosted)")]
        Federation = 1,

        [Description("Active Directory (On-Premises)")]
        ActiveDirectory = 2
    }

    public enum DynamicsCrmDataAccessMode
    {
        /// <summary>
        /// These labels differ from the member names, so code that matches displayed text has to
        /// read the Description, not the name.
        /// </summary>
        [Description("Entity")] Table = 0,
        [Description("Fetch XML")] Query = 1
    }

    /// <summary>
    /// UpdateOrInsert and Delete are numbered differently here than in CrmDataWriteMode, so casting
    /// an integer between the two enums turns Delete into UpdateOrInsert and UpdateOrInsert into
    /// Delete.
    /// </summary>
    public enum DynamicsCrmDataWriteMode
    {
        Insert = 0,
        Update = 1,
        UpdateOrInsert = 2,
        Delete = 3
    }
}
