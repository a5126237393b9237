// Stand-in: the PMS2WEB web-service client (its address and authentication header only); nothing calls the service.
namespace SdlBase.PMS2WEB {
    public class PMS2WEBService {
        public string Url { get; set; }
        public AuthenticationHeader AuthenticationHeaderValue { get; set; }
    }

    public class AuthenticationHeader {
        public int UserID { get; set; }
        public string Password { get; set; }
    }
}
