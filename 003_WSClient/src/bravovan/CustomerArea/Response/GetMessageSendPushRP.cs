/*
 * Response holding one page of pushed messages and its Pagination.
 */
using System.Collections.Generic;
using bravovan;
using bravovan.Model;
using WSClient.Model;

namespace bravovan.CustomerArea.Response
{
    public class GetMessageSendPushRP : bravovan.Response
    {
        /// <summary>
        /// Qualified with global:: because both model namespaces are imported.
        /// </summary>
        public List<global::WSClient.Model.MessageSend> MessageSendList { get; set; }
		public bravovan.Model.Pagination Pagination { get; set; }

        public GetMessageSendPushRP() : base(true)
        {
        }
    }
}
