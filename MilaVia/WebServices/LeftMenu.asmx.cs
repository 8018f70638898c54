/*
 * ASMX web service, also callable from client script because it is marked ScriptService. Its one
 * web method, HelloWorld, returns the fixed string "Hello World".
 */
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.UI;

namespace MilaVia.WebServices
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class LeftMenu : System.Web.Services.WebService
    {
        [WebMethod]
        public string HelloWorld(){
            return "Hello World";
        }
    }
}
