/*
 * Builds the SOAP request that lists customer-area shops, optionally filtered by category, net and
 * visibility, and paged. It maps the reply to a GetShopsRP with an answer code and a list of Shop
 * objects. Body writes the envelope with the inherited Session. HandleResonde parses the reply
 * text and reads the GetShopsResponse element through LINQ to XML.
 */
using bravovan.CustomerArea.Response;
using bravovan.Extensions;
using System.Data;
using System.Xml;
using System.Linq;
using bravovan.Model;
using System.IO;
using System.Xml.Linq;
using WSClient.Model;

namespace bravovan.CustomerArea.Request
{
	public class GetShopsRQ : CustomerAreaRQ<GetShopsRP>
	{
		/// <summary>
		/// Each nullable filter is sent only when it has a value. For example, NetId 7 with the
		/// others null adds only &lt;fid:netId&gt;7&lt;/fid:netId&gt; after the session.
		/// </summary>
		public long? ShopCategory { get; set; }
		public long? NetId { get; set; }
		public bool? Visible { get; set; }

		public Pagination Pagination { get; set; }

		public GetShopsRQ() { }

		protected override string Body()
		{
			return
$@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.CUSTOMER_AREA_NS}'>
                        <soapenv:Header/> 
                        <soapenv:Body>  
                            <fid:GetShopsRequest>   
                            <fid:session>{Session}</fid:session>
                            {(ShopCategory.HasValue ? $"<fid:shopCategory>{ShopCategory.Value}</fid:shopCategory>" : "")}
                            {(NetId.HasValue ? $"<fid:netId>{NetId.Value}</fid:netId>" : "")}
                            {(Visible.HasValue ? $"<fid:visible>{Visible.Value.ToLowerString()}</fid:visible>" : "")}
                            {(Pagination != null ? Pagination.toXMLString(): "")}
                          </fid:GetShopsRequest>
                        </soapenv:Body>
                      </soapenv:Envelope>";
		}

		protected override GetShopsRP HandleResonde(string responseString)
		{
			XDocument xwsdl;
			// Character checking is off, so replies containing characters that strict checking
			// rejects still load.
			var settings = new XmlReaderSettings { CheckCharacters = false };
			using (var textReader = new StringReader(responseString))
			using (var xmlReader = XmlReader.Create(textReader, settings))
				xwsdl = XDocument.Load(xmlReader);

			// ns is "{namespace}", so ns + "name" is the expanded XName of name in the
			// customer-area namespace.
			var ns = $"{{{Settings.CUSTOMER_AREA_NS}}}";

			// First throws when no GetShopsResponse element exists. id and name must be present or
			// .Value throws, while a missing description yields null.
			return xwsdl.Descendants()
				.Where(x => x.Name.LocalName == "GetShopsResponse")
				.Select(x => new GetShopsRP
				{
					AnswerCode = int.Parse(x.Element(ns + "answerCode").Value),
					Shops = x.Elements(ns + "shops").Select(x1 => new Shop
					{
						Id = long.Parse(x1.Element(ns + "id").Value),
						Name = x1.Element(ns + "name").Value,
						Description = x1.Element(ns + "description")?.Value,
					}).ToList()
				}).First();
		}
	}
}
