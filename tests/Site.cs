/*
 * Wraps one HttpClient with its own cookie container, so a sign-in post keeps its authentication
 * cookie for every later Get and Post on the same instance. Root comes from SITE_PORT and falls
 * back to 8080. Each call blocks on the task result and stores the response in LastResponse, so
 * callers can see where redirects ended. Enc gives the encrypted form the site uses in URLs and
 * files, and Message pulls the message text out of a returned page.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using MilaVia.Tooltip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MilaVia.Tests
{
    /// <summary>A browser-like client of the site that scripts/start.sh serves, keeping its cookies.</summary>
    public class Site
    {
        public static readonly string Root = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SITE_PORT") ?? "8080");
        /// <summary>
        /// There is one handler per Site, so two instances hold separate sessions, such as the
        /// admin's and a newly created user's.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public HttpResponseMessage LastResponse;

        public static Site SignedIn(string user = "admin", string password = "admin123")
        {
            Site site = new Site();
            // Posting to the root signs in. No result is checked here, so callers judge the
            // sign-in through LastResponse.
            site.Post("/", "userName", user, "password", password);
            return site;
        }

        public string Get(string path)
        {
            LastResponse = client.GetAsync(Root + path).Result;
            return LastResponse.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts name, value, name, value, ... as a form.</summary>
        public string Post(string path, params string[] form)
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            // Entries are read two at a time, so the array must have an even length.
            for (int i = 0; i < form.Length; i += 2) pairs.Add(new KeyValuePair<string, string>(form[i], form[i + 1]));
            // The list keeps repeated names, so a field can be sent more than once.
            return Post(path, pairs);
        }

        public string Post(string path, IEnumerable<KeyValuePair<string, string>> form)
        {
            LastResponse = client.PostAsync(Root + path, new FormUrlEncodedContent(form)).Result;
            return LastResponse.Content.ReadAsStringAsync().Result;
        }

        public static string Enc(string text)
        {
            return PassWordHelper.Instance.Encrypt_DES_String(text);
        }

        /// <summary>The message of Admin/Empty, or the errors of a form shown again.</summary>
        public static string Message(string page)
        {
            // Matches the msg heading or the first list item, whichever comes first. Only one
            // group is filled, so joining them gives that text, and with no match both are empty
            // and the result is an empty string.
            Match m = Regex.Match(page, "<h2 class=\"msg\">([^<]*)</h2>|<li>([^<]*)</li>");
            // HtmlDecode undoes the entity encoding the page applies to the text.
            return WebUtility.HtmlDecode(m.Groups[1].Value + m.Groups[2].Value);
        }

        /// <summary>Creates a user through Admin/CreateUser, every field filled, and gives the page it ends on.</summary>
        public string CreateUser(string name, string role, string email = null, string password = "secret1")
        {
            // IsAudited is posted twice, true then false, in the way a checkbox with its hidden
            // field would send it. Email defaults to the user name under the test mail domain.
            return Post("/Admin/CreateUser", "UserName", name, "RealityName", "姓名" + name, "UserType", role, "PassWord", password,
                "Tele", "010-1", "Mobile", "139", "Corporation", "公司", "Email", email ?? name + "@mail.test",
                "IsAudited", "true", "IsAudited", "false", "IsStoped", "false", "Address", "地址", "PostCode", "100000");
        }
    }
}
