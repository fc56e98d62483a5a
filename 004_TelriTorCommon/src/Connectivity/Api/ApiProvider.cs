/*
 * Names the API connector kind that IRestConnection.Provider holds. Each member has a Description
 * attribute with display text. Every member except Custom also has a Link attribute that names an
 * XML connector file. Each value is set explicitly, and the values run without gaps from 0 to 35,
 * so moving members around changes no numbers.
 */
using System.ComponentModel;
using TelriTor.Common.Util;

namespace TelriTor.Common.Connectivity.Api
{
    public enum ApiProvider
    {
        /// <summary>
        /// Notset is 0, the value a field of this enum holds before anything is assigned to it.
        /// </summary>
        [Link("")]
        [Description("Notset")]
        Notset = 0,
        /// <summary>
        /// Custom is the only member without a Link attribute. Its Description offers an online
        /// search or a local file instead.
        /// </summary>
        [Description("Custom Connector (i.e. Search Online -OR- Use Local File)")]
        Custom = 1,
        [Description("OData")]
        [Link("odata-connector.xml")]
        OData = 2,
        [Description("Zoho CRM")]
        [Link("zoho-crm-connector.xml")]
        ZohoCrm = 3,
        /// <summary>
        /// The Description marks this member as deprecated in favour of AmazonSP (31). The member
        /// and its value 4 are still defined.
        /// </summary>
        [Description("Amazon MWS (Marketplace Webservice) ***DEPRECATED (Use SP-API)***")]
        [Link("amazon-mws-connector.xml")]
        AmazonMws = 4,
        [Description("Google Sheets")]
        [Link("google-sheets-connector.xml")]
        GoogleSheets = 5,
        [Description("Google BigQuery")]
        [Link("google-bigquery-connector.xml")]
        GoogleBigQuery = 6,

        [Description("Zendesk")]
        [Link("zendesk-connector.xml")]
        Zendesk = 7,
        [Description("Jira (Atlassian)")]
        [Link("jira-connector.xml")]
        Jira = 8,
        [Description("SharePoint Online")]
        [Link("sharepoint-connector.xml")]
        SharePoint = 9,
        [Description("Google Drive")]
        [Link("google-drive-connector.xml")]
        GoogleDrive = 10,
        [Description("OneDrive")]
        [Link("onedrive-connector.xml")]
        OneDrive = 11,
        [Description("HubSpot")]
        [Link("hubspot-connector.xml")]
        HubSpot = 12,
        [Description("Dropbox")]
        [Link("dropbox-connector.xml")]
        DropBox = 13,
        [Description("Google Calendar")]
        [Link("google-calendar-connector.xml")]
        GoogleCalendar = 14,
        [Description("ElasticSearch")]
        [Link("elasticsearch-connector.xml")]
        ElasticSearch = 15,
        [Description("Stripe")]
        [Link("stripe-connector.xml")]
        Stripe = 16,
        [Description("Zoom")]
        [Link("zoom-connector.xml")]
        Zoom = 17,
        [Description("ManageEngine ServiceDesk Plus (By Zoho)")]
        [Link("zoho-managedengine-service-desk-plus-connector.xml")]
        ManagedEngineServiceDeskPlus = 18,
        [Description("Google Youtube")]
        [Link("youtube-connector.xml")]
        Youtube = 19,
        [Description("Amazon Ads")]
        [Link("amazon-ads-connector.xml")]
        AmazonAds = 20,
        [Description("Shopify")]
        [Link("shopify-connector.xml")]
        Shopify = 21,
        [Description("Outlook Mail (Office 365)")]
        [Link("outlook-mail-connector.xml")]
        OutlookMail = 22,
        [Description("Azure DevOps (TFS Online)")]
        [Link("azure-devops-connector.xml")]
        AzureDevOps = 23,
        [Description("Cosmos DB")]
        [Link("cosmosdb-connector.xml")]
        CosmosDB = 24,
        [Description("Mailchimp")]
        [Link("mailchimp-connector.xml")]
        MailChimp = 25,
        [Description("ServiceNow")]
        [Link("servicenow-connector.xml")]
        ServiceNow = 26,
        [Description("PowerBI")]
        [Link("powerbi-connector.xml")]
        PowerBI = 27,
        [Description("FastSpring")]
        [Link("fastspring-connector.xml")]
        FastSpring = 28,
        [Description("Zoho SalesIQ")]
        [Link("zoho-salesiq-connector.xml")]
        SalesIQ = 29,
        [Description("Smartsheet")]
        [Link("smartsheet-connector.xml")]
        Smartsheet = 30,
        [Description("Amazon Selling Partner (SP-API)")]
        [Link("amazon-selling-partner-connector.xml")]
        AmazonSP = 31,
        [Description("Asana")]
        [Link("asana-connector.xml")]
        Asana = 32,
        [Description("Google Ads")]
        [Link("google-ads-connector.xml")]
        GoogleAds = 33,
        [Description("Google Search Console")]
        [Link("google-search-console-connector.xml")]
        GoogleSearchConsole = 34,
        /// <summary>
        /// Gmail holds the highest value, 35. A member added after it with no explicit value would
        /// get 36 from normal enum numbering.
        /// </summary>
        [Description("Gmail")]
        [Link("gmail-connector.xml")]
        Gmail = 35
    }
}
