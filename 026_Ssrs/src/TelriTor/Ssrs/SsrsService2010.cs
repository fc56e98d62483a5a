/*
 * Does the same adapting as the 2005 wrapper over the ReportService2010 proxy, whose methods are
 * named for items. Its parameters and catalog items already carry type and state names as strings,
 * so these are copied straight across.
 */
using System;
using System.Net;
using TelriTor.Common.Web;
using TelriTor.Ssrs.ReportService2010;

namespace TelriTor.Ssrs
{
	public class SsrsService2010 : ReportingServiceBase, IReportingService
	{

		ReportService2010.ReportingService2010 ssrs;

		public SsrsService2010(string serviceBaseUrl, ICredentials credentials, ProxyInfo proxy)
            : base(serviceBaseUrl, SsrsServiceVersion.ReportService2010)
        {
			ssrs = new ReportService2010.ReportingService2010();
            // Trailing slashes are trimmed before /ReportService2010.asmx is appended.
            ssrs.Url = serviceBaseUrl.TrimEnd("/".ToCharArray()) + "/ReportService2010.asmx";
			ssrs.Credentials = credentials;
            if (proxy!=null) ssrs.Proxy = proxy.ToWebProxy();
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
            CatalogItem[] rsItems = ssrs.ListChildren(ItemPath,Recursive);
			SsrsCatalogItem[] items=new SsrsCatalogItem[rsItems.Length];

			for (int i = 0; i < rsItems.Length; i++)
			{
				items[i]=new SsrsCatalogItem();
				ReportService2010.CatalogItem it = rsItems[i];
				// TypeName is already a string here, unlike the enum in the 2005 service.
				SetCatalogItem(items[i], it.Name, it.Path, it.TypeName);
			}
			return items;
		}

		public void Test()
		{
            // Saved so the finally block restores it after the probe, even when
            // HandleSsrsException rethrows.
            int prevTimeout = ssrs.Timeout;
		    try
		    {
		        ssrs.Timeout = DEFAULT_CONNECT_TIMEOUT;
		        // This version takes the extension type as the string Render. The listing is
		        // thrown away; only success or failure matters.
		        ssrs.ListExtensions("Render");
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
			ReportService2010.Warning[] wArr;
			// retId is not returned. warnRs is null when there are no warnings; otherwise it holds
			// one SsrsWarning per server warning, in order.
			string retId=ssrs.CreateItemHistorySnapshot(reportPath,out wArr);
			warnRs = null;
			if (wArr != null && wArr.Length > 0)
			{
				warnRs=new SsrsWarning[wArr.Length];
				for (int i = 0; i < wArr.Length; i++)
				{
					warnRs[i] = new SsrsWarning();
					SsrsWarning sw = warnRs[i];
					ReportService2010.Warning ww = wArr[i];
					SetSsrsWarning(sw, ww.Code, ww.Message, ww.ObjectName, ww.ObjectType, ww.Severity);
				}
			}
		}

		public SSRSReportParameter[] GetReportParameters(string ItemPath, bool ForRendering)
		{
			// Nulls are passed for the history ID, the values and the credentials.
			ItemParameter[] rsParaArr = ssrs.GetItemParameters(ItemPath, null, ForRendering,null,null);
		    SSRSReportParameter[] paraArr = new SSRSReportParameter[rsParaArr.Length];

			for (int i = 0; i < rsParaArr.Length; i++)
			{
			    ItemParameter rsPara = rsParaArr[i];
				SSRSReportParameter para = new SSRSReportParameter(rsPara.Name, rsPara.MultiValue);
				para.AllowBlank = rsPara.AllowBlank;
				para.AllowBlankSpecified = rsPara.AllowBlankSpecified;
				para.Nullable = rsPara.Nullable;
				para.NullableSpecified = rsPara.NullableSpecified;
				para.DefaultValues = rsPara.DefaultValues;
				para.DefaultValuesQueryBased = rsPara.DefaultValuesQueryBased;
				para.ValidValues = getValidValues(rsPara.ValidValues);
				para.ValidValuesQueryBased = rsPara.ValidValuesQueryBased;
				// The type and state names come straight from the server, where the 2005 wrapper
				// uses the enum name and an empty state.
				para.ParameterTypeName = rsPara.ParameterTypeName;
				para.Prompt = rsPara.Prompt;
				para.PromptUser = rsPara.PromptUser;
				para.PromptUserSpecified = rsPara.PromptUserSpecified;
				para.ParameterStateName = rsPara.ParameterStateName;
				paraArr[i] = para;
			}
			return paraArr;
		}
		#endregion

		SSRSParameterValidValue[] getValidValues(ReportService2010.ValidValue[] vvRs)
		{
			// Null stays null; each valid value is copied into a new object.
			if (vvRs ==null) return null;
			SSRSParameterValidValue[] vvArr = new SSRSParameterValidValue[vvRs.Length];
			for (int i = 0; i < vvRs.Length; i++)
			{
				vvArr[i] = new SSRSParameterValidValue();
				vvArr[i].Label= vvRs[i].Label;
				vvArr[i].Value = vvRs[i].Value;
			}
			return vvArr;
		}
	}
}
