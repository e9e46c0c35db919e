/*
 * A cookie-keeping HTTP client that acts like a browser on WebForms pages. Each Get, PostBack or
 * PostFile sends one request through Send, which stores the final address, content type and body
 * on the instance and returns it so calls can chain. PostBack and PostFile rebuild the form from
 * the stored body with FormValues and send it to FormAction's address, so they need an earlier
 * call that returned a page with a form. TextOf and Html read the same stored body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>
    /// A browser for the page tests: keeps cookies, follows redirects, and posts a page back the way a
    /// browser does (every input of the form with its value, __VIEWSTATE/__EVENTVALIDATION included, plus
    /// the clicked button's name).
    /// </summary>
    public class SiteClient
    {
        /// <summary>
        /// Address that Get paths and the sign-in cookie are resolved against.
        /// </summary>
        private readonly Uri _base;
        /// <summary>
        /// Used by every request, so cookies the site sets, such as its session cookie, carry
        /// across calls.
        /// </summary>
        private readonly CookieContainer _cookies = new CookieContainer();

        public SiteClient(string baseUrl, string user = null)
        {
            _base = new Uri(baseUrl);
            // Without a user no test cookie is sent, and the site sees an anonymous visitor.
            if (user != null)
                _cookies.Add(_base, new Cookie(TestSignInModule.CookieName, user, "/"));
        }

        /// <summary>Drops the test sign-in cookie, so later requests carry only the site's own session.</summary>
        public void ForgetTestUser()
        {
            // An expired cookie with the same name and path replaces the stored one, and
            // CookieContainer leaves expired cookies out of later requests.
            _cookies.Add(_base, new Cookie(TestSignInModule.CookieName, "", "/") { Expired = true });
        }

        /// <summary>The address of the last page (after redirects).</summary>
        public Uri Url { get; private set; }
        /// <summary>
        /// Content type of the last response as the server sent it, which may include a charset.
        /// </summary>
        public string ContentType { get; private set; }
        public byte[] Body { get; private set; }

        /// <summary>
        /// Decodes the whole body as UTF-8 on every read, even when the response is an image.
        /// </summary>
        public string Html
        {
            get { return Encoding.UTF8.GetString(Body); }
        }

        public SiteClient Get(string path)
        {
            return Send(new Uri(_base, path), null, null);
        }

        /// <summary>Posts the last page's form back; <paramref name="fields"/> replace or add inputs by name.</summary>
        public SiteClient PostBack(string buttonName, IDictionary<string, string> fields = null)
        {
            var values = FormValues(buttonName, fields);
            // Each key and value is URL-encoded and the pairs are joined with '&'. Repeated names
            // stay as separate pairs.
            string body = string.Join("&", values.Select(v => HttpUtility.UrlEncode(v.Key) + "=" + HttpUtility.UrlEncode(v.Value)));
            return Send(FormAction(), Encoding.UTF8.GetBytes(body), "application/x-www-form-urlencoded");
        }

        /// <summary>Posts the last page's form back as multipart/form-data with one file in <paramref name="fileField"/>.</summary>
        public SiteClient PostFile(string buttonName, string fileField, string fileName, string contentType, byte[] data, IDictionary<string, string> fields = null)
        {
            // One boundary separates every part. The closing one written at the end adds a
            // trailing "--".
            const string boundary = "----site-test-boundary";
            var body = new MemoryStream();
            Action<string> write = text => { byte[] b = Encoding.UTF8.GetBytes(text); body.Write(b, 0, b.Length); };
            // Each ordinary field becomes its own part, with its value written unencoded.
            foreach (var v in FormValues(buttonName, fields))
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + v.Key + "\"\r\n\r\n" + v.Value + "\r\n");
            // The file part comes last: its header, then the raw bytes, then the closing boundary.
            write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: " + contentType + "\r\n\r\n");
            body.Write(data, 0, data.Length);
            write("\r\n--" + boundary + "--\r\n");
            return Send(FormAction(), body.ToArray(), "multipart/form-data; boundary=" + boundary);
        }

        /// <summary>
        /// Collects pairs in this order: all inputs, then textareas, then selects. It scans the
        /// whole page rather than one form, then applies the overrides and finally the clicked
        /// button.
        /// </summary>
        private List<KeyValuePair<string, string>> FormValues(string buttonName, IDictionary<string, string> fields)
        {
            string html = Html;
            var values = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string type = (Attr(m.Value, "type") ?? "text").ToLowerInvariant();
                string name = Attr(m.Value, "name");
                // Unnamed inputs are skipped, as are buttons and file inputs. A browser sends only
                // the clicked button, and files go through PostFile.
                if (name == null || type == "submit" || type == "button" || type == "image" || type == "file")
                    continue;
                // Unchecked checkboxes and radios are not sent.
                if ((type == "checkbox" || type == "radio") && Attr(m.Value, "checked") == null)
                    continue;
                // A checked checkbox without a value sends "on"; any other input without a value
                // sends "".
                values.Add(new KeyValuePair<string, string>(name, Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "")));
            }
            foreach (Match m in Regex.Matches(html, @"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                if (Attr(m.Groups[1].Value, "name") != null)
                    values.Add(new KeyValuePair<string, string>(Attr(m.Groups[1].Value, "name"), HttpUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'))));
            foreach (Match m in Regex.Matches(html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                MatchCollection options = Regex.Matches(m.Groups[2].Value, @"<option\b[^>]*>", RegexOptions.IgnoreCase);
                // The first option marked selected wins, otherwise the first option. A select with
                // no options is left out.
                Match chosen = options.Cast<Match>().FirstOrDefault(o => Attr(o.Value, "selected") != null)
                               ?? options.Cast<Match>().FirstOrDefault();
                if (Attr(m.Groups[1].Value, "name") != null && chosen != null)
                    values.Add(new KeyValuePair<string, string>(Attr(m.Groups[1].Value, "name"), Attr(chosen.Value, "value") ?? ""));
            }
            if (fields != null)
            {
                // Every pair whose name is in fields is removed before fields are appended. For
                // example, inputs a=x and a=y with fields {a=1} leave a single pair a=1 at the
                // end.
                values.RemoveAll(v => fields.ContainsKey(v.Key));
                values.AddRange(fields);
            }
            if (buttonName != null)
                values.Add(new KeyValuePair<string, string>(buttonName, "x"));
            return values;
        }

        private Uri FormAction()
        {
            // Only the first form tag counts. A missing action, or no form at all, falls back to
            // the current path, resolved against the last address.
            Match form = Regex.Match(Html, @"<form\b[^>]*>", RegexOptions.IgnoreCase);
            return new Uri(Url, Attr(form.Value, "action") ?? Url.AbsolutePath);
        }

        /// <summary>Text of the element with the given id (tags removed, entities decoded).</summary>
        public string TextOf(string id)
        {
            // Takes the first element with exactly this id and ends its text at the first closing
            // tag with the same name. Inner tags become spaces before decoding and trimming.
            // Elements without a closing tag, such as inputs, give null.
            Match m = Regex.Match(Html, "<(\\w+)[^>]*\\bid=\"" + Regex.Escape(id) + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
            return m.Success ? HttpUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]*>", " ")).Trim() : null;
        }

        private SiteClient Send(Uri url, byte[] data, string contentType)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.CookieContainer = _cookies;
            // Two minutes, in milliseconds, for slow first page compilations.
            request.Timeout = 120000;
            if (data != null)
            {
                request.Method = "POST";
                request.ContentType = contentType;
                using (Stream s = request.GetRequestStream())
                    s.Write(data, 0, data.Length);
            }
            HttpWebResponse response;
            // Error statuses raise WebException; their response is read like any other so tests
            // can inspect error pages. Only failures with no response at all propagate.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException ex) when (ex.Response != null) { response = (HttpWebResponse)ex.Response; }
            using (response)
            using (var buffer = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(buffer);
                // ResponseUri is the address after any redirects the request followed.
                Url = response.ResponseUri;
                ContentType = response.ContentType;
                Body = buffer.ToArray();
            }
            return this;
        }

        private static string Attr(string tag, string name)
        {
            // Finds the first attribute of that name preceded by whitespace, with a double-quoted,
            // single-quoted or bare value, or none. A bare `checked` gives "", which callers treat
            // as present.
            Match m = Regex.Match(tag, "\\s" + name + "(?:\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+)))?", RegexOptions.IgnoreCase);
            if (!m.Success)
                return null;
            string v = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
            // Values are entity-decoded, so "&amp;" in the markup becomes "&".
            return HttpUtility.HtmlDecode(v);
        }
    }
}
