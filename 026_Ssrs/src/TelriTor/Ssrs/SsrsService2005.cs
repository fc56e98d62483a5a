/*
 * Puts the ReportService2005 SOAP proxy behind IReportingService. It converts the proxy's catalog
 * items, warnings and parameters into the shared Ssrs types through the base-class setters. The
 * constructor sets the endpoint, credentials and proxy once, and every call reuses that proxy, so
 * a Timeout change applies to all later calls. Test probes the server with DEFAULT_CONNECT_TIMEOUT
 * and then puts the previous timeout back.
 */
using System;
using System.Net;
using TelriTor.Common.Web;
using TelriTor.Ssrs.ReportService2005;

namespace TelriTor.Ssrs
{
    public class SsrsService2005 : ReportingServiceBase, IReportingService
    {

        ReportService2005.ReportingService2005 ssrs;

        public SsrsService2005(string serviceBaseUrl, ICredentials creds, ProxyInfo proxy)
            : base(serviceBaseUrl, SsrsServiceVersion.ReportService2005)
        {
            ssrs = new ReportService2005.ReportingService2005();
            ssrs.Url = serviceBaseUrl.TrimEnd("/".ToCharArray()) + "/ReportService2005.asmx";
            ssrs.Credentials = creds;
            // With no ProxyInfo, the proxy object keeps its own default proxy.
            if (proxy != null) ssrs.Proxy = proxy.ToWebProxy();
        }
        public string Url
        {
            get { return ssrs.Url; }
        }
        public int Timeout
        {
            get { return ssrs.Timeout; }
            set { ssrs.Timeout = value; }
        }
        #region IReportingService Members

        public SsrsCatalogItem[] ListChildren(string ItemPath, bool Recursive)
        {
            CatalogItem[] rsItems = ssrs.ListChildren(ItemPath, Recursive);
            SsrsCatalogItem[] items = new SsrsCatalogItem[rsItems.Length];

            for (int i = 0; i < rsItems.Length; i++)
            {
                items[i] = new SsrsCatalogItem();
                CatalogItem it = rsItems[i];
                // ReportService2005 gives the item type as an enum, so its name is passed as the
                // type string.
                SetCatalogItem(items[i], it.Name, it.Path, it.Type.ToString());
            }
            return items;
        }

        public void Test()
        {

            // Saved so the finally block restores it whether the probe succeeds or throws.
            int prevTimeout = ssrs.Timeout;
            try
            {
                ssrs.Timeout = DEFAULT_CONNECT_TIMEOUT;
                // The list of render extensions is thrown away; only whether the call succeeds
                // matters, and any failure is rethrown by HandleSsrsException.
                ssrs.ListExtensions(ExtensionTypeEnum.Render);
            }
            catch (Exception ex)
            {
                SsrsHelper.HandleSsrsException(ex);
            }
            finally
            {
                ssrs.Timeout = prevTimeout;
            }
        }

        public void CreateItemHistorySnapshot(string reportPath, out SsrsWarning[] warnRs)
        {
            Warning[] wArr;
            // The history ID is not passed back. warnRs stays null, not an empty array, when the
            // server reports no warnings.
            var historyId = ssrs.CreateReportHistorySnapshot(reportPath, out wArr);
            warnRs = null;
            if (wArr != null && wArr.Length > 0)
            {
                warnRs = new SsrsWarning[wArr.Length];
                for (int i = 0; i < wArr.Length; i++)
                {
                    warnRs[i] = new SsrsWarning();
                    SsrsWarning sw = warnRs[i];
                    Warning ww = wArr[i];
                    SetSsrsWarning(sw, ww.Code, ww.Message, ww.ObjectName, ww.ObjectType, ww.Severity);
                }
            }

        }

        public SSRSReportParameter[] GetReportParameters(string ItemPath, bool ForRendering)
        {
            // Nulls are passed for the history ID, the parameter values and the data source
            // credentials.
            ReportParameter[] rsParaArr = ssrs.GetReportParameters(ItemPath, null, ForRendering, null, null);
            SSRSReportParameter[] paraArr = new SSRSReportParameter[rsParaArr.Length];

            for (int i = 0; i < rsParaArr.Length; i++)
            {
                ReportParameter rsPara = rsParaArr[i];
                SSRSReportParameter para = new SSRSReportParameter(rsPara.Name, rsPara.MultiValue);
                para.AllowBlank = rsPara.AllowBlank;
                para.AllowBlankSpecified = rsPara.AllowBlankSpecified;
                para.Nullable = rsPara.Nullable;
                para.NullableSpecified = rsPara.NullableSpecified;
                para.DefaultValues = rsPara.DefaultValues;
                para.DefaultValuesQueryBased = rsPara.DefaultValuesQueryBased;
                para.ValidValues = getValidValues(rsPara.ValidValues);
                para.ValidValuesQueryBased = rsPara.ValidValuesQueryBased;
                para.ParameterTypeName = rsPara.Type.ToString(); //Ssrs 2005 has no State/TypeName
                para.Prompt = rsPara.Prompt;
                para.PromptUser = rsPara.PromptUser;
                para.PromptUserSpecified = rsPara.PromptUserSpecified;
                para.ParameterStateName = string.Empty; //Ssrs 2005 has no State/TypeName
                paraArr[i] = para;
            }
            return paraArr;
        }
        #endregion

        SSRSParameterValidValue[] getValidValues(ValidValue[] vvRs)
        {
            // A null list maps to null and an empty one to an empty array, so ValidValues can be
            // null on the result.
            if (vvRs == null) return null;
            SSRSParameterValidValue[] vvArr = new SSRSParameterValidValue[vvRs.Length];
            for (int i = 0; i < vvRs.Length; i++)
            {
                vvArr[i] = new SSRSParameterValidValue();
                vvArr[i].Label = vvRs[i].Label;
                vvArr[i].Value = vvRs[i].Value;
            }
            return vvArr;
        }
    }
}
