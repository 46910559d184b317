/*
 * Response holding one WSClient.Model.Campaign; the constructor passes true to the base.
 */
namespace WSClient.CustomerArea.Response
{
    public class GetCampaignRP:bravovan.Response
    {
        public WSClient.Model.Campaign Campaign { get; set; }

        public GetCampaignRP() : base(true) { }
    }
}
