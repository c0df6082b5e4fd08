/*
 * Uses the started site through one HttpClient with its own cookie container, so the sign-in
 * cookie set in the constructor goes with every later request. Get and PostBack hand their
 * response to Answer, which records the final Url and Html that later calls work from. PostBack
 * and Field therefore need a page loaded first. PostBack rebuilds the WebForms post from the
 * current Html: Fields reads the inputs, selects and textareas, the given values replace or remove
 * entries, and __EVENTTARGET names the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Weltara.TimeTracker.Tests
{
    /// <summary>
    /// Uses the started site as a browser does: follows redirects, keeps the sign-in cookie, and
    /// posts a page back with its form's current fields, some of them changed.
    /// </summary>
    internal class Browser
    {
        /// <summary>
        /// Path of the module's admin pages, relative to the site root.
        /// </summary>
        internal const string Admin = "/Modules/Weltara-TimeTracker/Admin/";
        /// <summary>
        /// Address used until a page has been loaded. SITE_URL overrides the local default.
        /// </summary>
        private static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
        /// <summary>
        /// The handler follows redirects by default, so sign-in and access redirects end at their
        /// last page.
        /// </summary>
        private readonly HttpClient _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public Uri Url { get; private set; }
        public string Html { get; private set; }

        public Browser(string userName = null)
        {
            // Signs in through a query value alone; no password is sent.
            if (userName != null)
                Get("/SignIn.aspx?UserName=" + userName);
        }

        /// <summary>The page's text without its tags, scripts and hidden state.</summary>
        public string Text
        {
            get
            {
                // Drops everything before <body and turns each script block and each tag into a
                // space, so neighbouring cells stay separate words. If a page has no <body,
                // IndexOf gives -1 and Substring throws.
                string body = Regex.Replace(Html.Substring(Html.IndexOf("<body")), "<script.*?</script>|<[^>]+>", " ", RegexOptions.Singleline);
                // Entities are decoded only after the tags are stripped, so an encoded < in the
                // text is not taken for a tag. All runs of whitespace then become one space; for
                // example, <td>DEV</td> followed by a line break and <td>Development</td> reads as
                // " DEV Development ".
                return Regex.Replace(WebUtility.HtmlDecode(body), @"\s+", " ");
            }
        }

        public Browser Get(string url)
        {
            // A relative URL resolves against the last page's address, as a browser follows a
            // link. Blocking on .Result keeps the tests synchronous.
            return Answer(_client.GetAsync(new Uri(Url ?? new Uri(Site), url)).Result);
        }

        /// <summary>Posts the form back as the control whose name ends in target would, with values changed (null: left out).</summary>
        public Browser PostBack(string target, object values = null, string argument = "")
        {
            Dictionary<string, string> fields = Fields();
            // Candidate names are the form's field names plus the control names found in the
            // page's __doPostBack calls, whether quoted plainly or with &#39;. Link buttons have
            // no input field of their own, so they are found only this second way. A name is cut
            // at its first & or '.
            IEnumerable<string> names = fields.Keys.Concat(Regex.Matches(Html, @"__doPostBack\((?:&#39;|')([^&']+)").Cast<Match>().Select(m => m.Groups[1].Value)).ToList();
            // Maps a short name to the full name the server expects: wf_Rate matches a name that
            // is wf_Rate or ends in $wf_Rate. First throws if nothing matches, and takes the
            // earliest candidate if several do.
            Func<string, string> fullName = name => names.First(n => n == name || n.EndsWith("$" + name));
            if (values != null)
            {
                foreach (var property in values.GetType().GetProperties())
                {
                    // Every property of values must be a string. A null value drops the field, as
                    // an unticked checkbox is dropped.
                    string value = (string)property.GetValue(values);
                    if (value == null)
                        fields.Remove(fullName(property.Name));
                    else
                        fields[fullName(property.Name)] = value;
                }
            }
            // The event target uses the same full name, so the server raises that control's event.
            fields["__EVENTTARGET"] = fullName(target);
            fields["__EVENTARGUMENT"] = argument;
            // The post goes to the form's action, decoded from the attribute and resolved against
            // the current Url. If there is no form, the action is empty and resolves to the
            // current page.
            string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            return Answer(_client.PostAsync(new Uri(Url, action), new FormUrlEncodedContent(fields)).Result);
        }

        /// <summary>The value that the form would post for the field whose name ends in name.</summary>
        public string Field(string name)
        {
            // Returns a matching field's value. Which match wins among several is not fixed, and
            // First throws InvalidOperationException when no field matches.
            return Fields().First(field => field.Key == name || field.Key.EndsWith("$" + name)).Value;
        }

        private Dictionary<string, string> Fields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input([^>]*)>"))
            {
                // Only attributes in double quotes are read; values are entity-decoded.
                Dictionary<string, string> attributes = Regex.Matches(input.Groups[1].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                    .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
                string type = attributes.ContainsKey("type") ? attributes["type"] : "text";
                // Unticked checkboxes and submit buttons are left out, as a browser leaves them
                // out of a post. A ticked checkbox with no value posts "on", and an input with no
                // value posts an empty string.
                if (attributes.ContainsKey("name") && (type != "checkbox" || attributes.ContainsKey("checked")) && type != "submit")
                    fields[attributes["name"]] = attributes.ContainsKey("value") ? attributes["value"] : (type == "checkbox" ? "on" : "");
            }
            foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The first option marked selected wins; otherwise the first option does, as for a
                // single select in a browser. A select with no options posts nothing.
                MatchCollection options = Regex.Matches(select.Groups[2].Value, "<option( selected=\"selected\")? value=\"([^\"]*)\"");
                Match chosen = options.Cast<Match>().FirstOrDefault(o => o.Groups[1].Success) ?? options.Cast<Match>().FirstOrDefault();
                if (chosen != null)
                    fields[select.Groups[1].Value] = WebUtility.HtmlDecode(chosen.Groups[2].Value);
            }
            foreach (Match area in Regex.Matches(Html, "<textarea[^>]* name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                fields[area.Groups[1].Value] = WebUtility.HtmlDecode(area.Groups[2].Value).TrimStart('\r', '\n');
            return fields;
        }

        private Browser Answer(HttpResponseMessage response)
        {
            // The address of the last request, after redirects, so the next relative link or form
            // action resolves against it.
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            // Url and Html are set before this check. A failed status then throws with the page's
            // text, so the test reports the server's message.
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException((int)response.StatusCode + " at " + Url + ": " + Text);
            return this;
        }
    }
}
