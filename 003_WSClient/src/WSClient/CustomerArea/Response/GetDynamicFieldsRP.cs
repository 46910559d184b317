/*
 * Response holding a list of WSClient.Model.DynamicField with a bravovan Pagination. Both start
 * null, and the constructor passes true to the base.
 */
using bravovan.Model;
using System.Collections.Generic;

namespace WSClient.CustomerArea.Response
{
    public class GetDynamicFieldsRP:bravovan.Response
    {
        public List<WSClient.Model.DynamicField> DynamicFields { get; set; }
        public Pagination Pagination { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public GetDynamicFieldsRP() : base(true) { }
    }
}
