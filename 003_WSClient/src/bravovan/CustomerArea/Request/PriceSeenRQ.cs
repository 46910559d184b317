/*
 * Request that reports a prize as seen to the customer-area service. It defines only the SOAP
 * body, built from a catalog id, prize code and prize id held in private properties.
 */
namespace bravovan.CustomerArea.Request
{
    public class PriceSeenRQ : CustomerAreaRQ<Response.PriceSeenRP>
    {
        private string CatalogId { get; set; }

        private string PrizeCode { get; set; }

        private string PrizeId { get; set; }

        public PriceSeenRQ()
        {
        }

        protected override string Body()
        {
            // Values are joined by concatenation. The three ids pass through
            // SecurityElement.Escape, while Session is inserted as is. A null id escapes to null
            // and concatenates as an empty element.
            return @"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='" + Settings.CUSTOMER_AREA_NS + @"'>
                        <soapenv:Header/>
                        <soapenv:Body>  
                            <fid:PrizeSeenRequest> 
                                <fid:sessionID>" + Session + @"</fid:sessionID>
                                <fid:catalogId>" + System.Security.SecurityElement.Escape(CatalogId) + @"</fid:catalogId>     
                                <fid:prizeCode>" + System.Security.SecurityElement.Escape(PrizeCode) + @"</fid:prizeCode>      
                                <fid:prizeId>" + System.Security.SecurityElement.Escape(PrizeId) + @"</fid:prizeId>       
                            </fid:PrizeSeenRequest>        
                        </soapenv:Body>
                    </soapenv:Envelope>";
        }
    }
}
