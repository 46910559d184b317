/*
 * Builds the SOAP request for the customer-area news list and turns the SOAP reply into a
 * GetNewsRP holding an answer code and a list of News objects. Body writes the envelope from the
 * inherited Session and an optional Pagination. HandleResonde parses the reply text, finds the
 * GetNewsResponse element and maps each of its news children to a News object.
 */
using Common;
using bravovan.CustomerArea.Response;
using bravovan.Model;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using WSClient.Model;

namespace bravovan.CustomerArea.Request
{
	public class GetNewsRQ : CustomerAreaRQ<GetNewsRP>
	{
		/// <summary>
		/// Optional; when null, no pagination fragment is written into the request.
		/// </summary>
		public Pagination Pagination { get; set; }

		public GetNewsRQ() { }

		protected override string Body()
		{
			return
			$@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                            <soapenv:Header/> 
                            <soapenv:Body>  
                                <fid:GetNewsRequest>   
                                    <fid:session>{Session}</fid:session>                
                                    {(Pagination != null ? Pagination.toXMLString() : "")}                                    
                               </fid:GetNewsRequest>                                                   
                               </soapenv:Body>
                        </soapenv:Envelope> ";
		}

		protected override GetNewsRP HandleResonde(string responseString)
		{
			XDocument xwsdl;
			// With character checking off, the reader accepts characters that strict XML character
			// checking would reject, so such a reply still loads.
			var settings = new XmlReaderSettings { CheckCharacters = false };
			using (var textReader = new StringReader(responseString))
			using (var xmlReader = XmlReader.Create(textReader, settings))
				xwsdl = XDocument.Load(xmlReader);

			// Doubled braces in the interpolated string produce the expanded-name form: with
			// namespace N, ns is "{N}", and ns + "id" is "{N}id", which matches id elements in
			// that namespace.
			var ns = $"{{{Settings.CUSTOMER_AREA_NS}}}";

			// The response element is matched by local name in any namespace, but its children are
			// matched only in the customer-area namespace. First throws if there is no
			// GetNewsResponse.
			return xwsdl.Descendants()
				.Where(x => x.Name.LocalName == "GetNewsResponse")
				.Select(x => new GetNewsRP
				{
					AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
					News =
							x.Elements(ns + "news")
							.Select(x1 => new global::WSClient.Model.News
							{
								// id, seen and seenCount must be present, or .Value throws. The
								// other fields become null through ?. when missing. Seen is true
								// only for the exact text "true".
								Id = long.Parse(x1.Element(ns + "id").Value),
								Title = x1.Element(ns + "title")?.Value,
								SummaryText = x1.Element(ns + "summaryText")?.Value,
								FullText = x1.Element(ns + "fullText")?.Value,
								Image = x1.Element(ns + "image")?.Value,
								IssuedDate = Utilities.ParseDate(x1.Element(ns + "issuedDate")?.Value),
								ExpireDate = Utilities.ParseDate(x1.Element(ns + "expireDate")?.Value),
								ViewDate = Utilities.ParseDate(x1.Element(ns + "viewDate")?.Value),
								Seen = x1.Element(ns + "seen").Value == "true",
								SeenCount = int.Parse(x1.Element(ns + "seenCount").Value),
							}).ToList()
				}).First();
		}
	}
}
