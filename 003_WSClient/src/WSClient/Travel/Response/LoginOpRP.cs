/*
 * Travel operator login reply holding the session, a 64-bit user ID and the Program.
 */
using System;
using WSClient.Model.Travel;

namespace WSClient.Travel.Response
{
    public class LoginOpRP : bravovan.Response
    {
        public string Session { get; set; }

        public Int64 UserID { get; set; }

        public Program Program { get; set; }

        public LoginOpRP() : base(true) { }
    }
}
