using System.Xml;
using MigrationSupport.DataLib;
using MigrationSupport.DataLib.SqlClient;

namespace DemoFMSWeb_csh
{
    /// <summary>A page that answers with a recordset as XML (the recordset's own XML persistence).</summary>
    public class XmlPage : ResourcePage
    {
        protected Recordset rs;

        /// <summary>
        /// Saves the recordset through its XML persistence into a DOM and writes that as the whole
        /// body.
        /// </summary>
        protected void WriteXML_Recordset(Recordset recordset)
        {
            var document = new XmlDocument();
            recordset.Save(document, PersistFormatEnum.adPersistXML);
            // The content type is set before the body is written, so the browser takes the answer
            // as XML rather than HTML.
            Response.ContentType = "text/xml";
            Response.Write(document.OuterXml);
        }
    }

    /// <summary>_GetXMLPortfolio.aspx: the positions of the account whose email and password are given.</summary>
    public class __GetXMLPortfolio : XmlPage
    {
        protected string email;
        protected string password;
        protected string FullName = "";
        protected bool bIsValid;
        protected int AccountID;
        protected FMStocks_Bus.Account objAccount = new FMStocks_Bus.Account();
    }

    /// <summary>_GetXMLTickerHistory.aspx: the price history of a stock.</summary>
    public class __GetXMLTickerHistory : XmlPage
    {
        protected string ticker;
        protected FMStocks_Ext.History objHistory = new FMStocks_Ext.History();
    }
}
