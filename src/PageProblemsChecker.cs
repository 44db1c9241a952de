/*
 * Scans one page's HTML for signs of spam or compromise and returns the findings as SpamProblem
 * entries. PerformCheckOnHTML parses the markup once, then runs up to six checks, each switched on
 * by a setting, in a fixed order: a Google Safe Browsing lookup, meta-refresh redirects to other
 * hosts, a foreign-language title and description, outbound links to adult or spammy pages, spammy
 * wording on the page itself, and stray code around the html and body tags. Each check has its own
 * catch, so a check that throws does not stop the ones after it. Every finding takes its URLID
 * from the shared DataHolder.SpamProblemsFound counter. The link check reuses IsItAdultOrSpammy on
 * pages it downloads or finds in DataHolder.WebpageDownloadCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using HtmlAgilityPack;
using System.Collections.Concurrent;
using System.Net.Http;
using spam_finder.Properties;
using System.Text.RegularExpressions;
using System.Net;

namespace spam_finder
{
    public class PageProblemsChecker
    {
        /// <summary>
        /// Returns an empty list rather than null when the page is null. If parsing throws, the
        /// outer catch keeps whatever problems were added before the failure. URL is both the
        /// reported address and the source of the page's own host in the redirect and link checks,
        /// so those two checks report nothing unless it is an absolute URI.
        /// </summary>
        public List<SpamProblem> PerformCheckOnHTML(string htmlToCheck, string URL)
        {
            List<SpamProblem> Problems = new List<SpamProblem>();
            try
            {
                if (htmlToCheck == null)
                    return Problems;
                HtmlDocument doc = new HtmlDocument();
                // Asks HtmlAgilityPack to repair badly nested tags while parsing, so the XPath
                // queries below still work on malformed pages.
                doc.OptionFixNestedTags = true;
                doc.LoadHtml(htmlToCheck);
                // The flag is shared DataHolder state and is set before the request is made. The
                // lookup therefore happens at most once until something clears the flag, even if
                // the request throws, and later pages skip this block.
                if (Properties.Settings.Default.CheckIfGoogleThinksDomainHasMalware && DataHolder.CheckedForMalware == false)
                {
                    try
                    {                      
                        Logger.AddToActivityLog("Checking if " + URL + " is listed as serving malware by Google");                        
                        DataHolder.CheckedForMalware = true;
                        if (IsItMalware(URL))
                        {  
                            // The counter is bumped before each Add, so the new entry's URLID
                            // equals the running total. For example, with 4 problems already found
                            // this one gets URLID 5. The same pattern repeats for every problem
                            // below.
                            DataHolder.SpamProblemsFound += 1;
                            Problems.Add(new SpamProblem
                            {
                                URLID = DataHolder.SpamProblemsFound,
                                URLAddress = URL,                                
                                DetailsText = "The Google safe browsing API thinks this domain might be infected with malware. Please check your Google search engine console for more information.",
                                Issue = "Malware infection"

                            });
                        }                        
                    }
                    catch{}
                }
                if (Settings.Default.CheckForOffsiteRedirects)
                {
                    try
                    {
                        Logger.AddToActivityLog("Checking if " + URL + " has off site redirects");
                        // Only the first meta tag whose http-equiv is exactly "refresh" is
                        // examined. XPath compares attribute values case-sensitively, so "Refresh"
                        // would not match.
                        HtmlNode MetaRefreshTag = doc.DocumentNode.SelectSingleNode("//meta[@http-equiv='refresh']");
                        if (MetaRefreshTag != null)
                            if (MetaRefreshTag.Attributes["content"] != null && MetaRefreshTag.Attributes["content"].Value != null)
                            {
                                string OriginalURLHost = "";
                                try
                                {
                                    // new Uri needs an absolute URL; a relative one throws into
                                    // the catch below and skips the redirect check for this page.
                                    Uri uri1 = new Uri(URL);
                                    OriginalURLHost = uri1.Host;
                                    if (MetaRefreshTag.Attributes["content"].Value.ToLower().Contains(OriginalURLHost.ToLower()) == false)
                                    {
                                        string thisURL = "";
                                        try
                                        {
                                            if (MetaRefreshTag.Attributes["content"].Value.Contains(";"))
                                            {
                                                // The usual form is "0; url=http://elsewhere.example/".
                                                string refreshTarget = MetaRefreshTag.Attributes["content"].Value.Split(';')[1];
                                                int urlAt = refreshTarget.IndexOf("url=", StringComparison.OrdinalIgnoreCase);
                                                // Writes the bare target back into the attribute, so
                                                // both the Uri parse and the message text below read
                                                // the extracted address instead of the full content
                                                // value.
                                                MetaRefreshTag.Attributes["content"].Value = (urlAt >= 0 ? refreshTarget.Substring(urlAt + 4) : refreshTarget).Trim();
                                            }
                                            // The target must parse as an absolute URI. A relative
                                            // one such as "/other" throws, the empty catch drops
                                            // it, and no problem is recorded.
                                            Uri uri = new Uri(MetaRefreshTag.Attributes["content"].Value);
                                            thisURL = uri.Host;
                                            DataHolder.SpamProblemsFound += 1;
                                            Problems.Add(new SpamProblem
                                            {
                                                URLID = DataHolder.SpamProblemsFound,
                                                URLAddress = URL,
                                                DetailsText = "This webpage appears to be redirecting " + Helpers.getCrawlingAs() + " off your website to " + MetaRefreshTag.Attributes["content"].Value + " using a meta tag refresh. We do not render pages when we scan so please check this is correct.",
                                                Issue = "Meta redirect (" + thisURL + ")"
                                            });
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                    }
                    catch
                    {

                    }
                }
                if (Settings.Default.CheckForForeignContent)
                {
                    try
                    {
                        Logger.AddToActivityLog("Checking if " + URL + " has foreign content");
                        // Foreign parses the raw HTML again rather than reusing doc.
                        if (Foreign(htmlToCheck))
                        {                           
                                DataHolder.SpamProblemsFound += 1;
                                Problems.Add(new SpamProblem
                                {
                                    URLID = DataHolder.SpamProblemsFound,
                                    URLAddress = URL,
                                    DetailsText = "Based on the title and meta tags content this webpage appears to contain foreign content when viewed with " + Helpers.getCrawlingAs() + " user-agent",
                                    Issue = "Foreign content"
                                });                            
                        }
                    }
                    catch
                    {}
                }
                if (Settings.Default.CheckForLinksToSpammyDomains)
                {
                    try
                    {
                        Logger.AddToActivityLog("Checking if " + URL + " has spammy outbound links");
                        List<SpammyLink> SpammyOutBounds = LinksToSpammyDomainsCheck(htmlToCheck, URL, doc);
                        if (SpammyOutBounds.Count > 0)
                        {
                            // All spammy targets are folded into one problem, one line per link. A
                            // page with three bad links therefore adds a single entry, not three.
                            DataHolder.SpamProblemsFound += 1;
                            string DetailsText = "";
                            foreach (SpammyLink item in SpammyOutBounds)
                            {
                                DetailsText += "Link to " + item.URL + " with anchor text " + item.AnchorText + " looks spammy because website contains spam/adult words." + Environment.NewLine;
                            }
                            Problems.Add(new SpamProblem
                            {
                                URLID = DataHolder.SpamProblemsFound,
                                URLAddress = URL,
                                DetailsText = DetailsText,
                                Issue = "Spammy links"
                            });
                        }
                    }
                    catch
                    { }
                }
                if (Settings.Default.CheckForSpammyContent)
                {
                    try
                    {
                        Logger.AddToActivityLog("Checking if " + URL + " has spammy content");
                        SpammyContentCheckResult SpammyCheck = IsItAdultOrSpammy(htmlToCheck);

                        // Hit is set only when the adult or spam share passes its threshold. Both
                        // percentages are printed regardless, so the one that did not trigger
                        // shows its unset value.
                        if (SpammyCheck.Hit)
                        {
                            string DetailsText = "Percentage of words that are adult: " + SpammyCheck.AdultPercentage.ToString() + "%" + Environment.NewLine;
                            DetailsText += "Percentage of words that could be considered spammy: " + SpammyCheck.SpamPercentage.ToString() + "%" + Environment.NewLine;
                            DetailsText += "The following " + SpammyCheck.Reasons.Count.ToString() + " words were found. ";

                            foreach (string Word in SpammyCheck.Reasons)
                            {
                                DetailsText += Word + ",";
                            }

                            // Trim(',') removes the comma left after the last word, e.g.
                            // "casino,poker," becomes "casino,poker".
                            DetailsText = DetailsText.Trim(',') + Environment.NewLine;
                            DataHolder.SpamProblemsFound += 1;
                            Problems.Add(new SpamProblem
                            {
                                URLID = DataHolder.SpamProblemsFound,
                                URLAddress = URL,
                                DetailsText = DetailsText,
                                Issue = "Spammy content"
                            });
                        }
                    }
                    catch
                    { }
                }
                if (Settings.Default.CheckForAppendedPrependedCode)
                {
                    Logger.AddToActivityLog("Checking if " + URL + " has prepended or appended code");
                    try
                    {
                        // The markers are searched for in a lowercased copy so that "<!DOCTYPE"
                        // and "</HTML>" also match.
                        string lowercaseHtml = htmlToCheck.ToLower();
                        // firstpart is all text before the first "<!doctype".
                        string firstpart = lowercaseHtml.Split(new string[] { "<!doctype" }, StringSplitOptions.None)[0];
                        // Indexing [1] needs at least one "</html>". Without it, the exception
                        // lands in the catch below and none of the four checks in this block
                        // report. lastpart is the text between the first "</html>" and the next
                        // one or the end of the page.
                        string lastpart = lowercaseHtml.Split(new string[] { "</html>" }, StringSplitOptions.None)[1];
                        // Ten characters is the limit: for example "\r\n\r\n" before the doctype
                        // is 4 characters and passes unreported, while an injected script tag does
                        // not.
                        if (firstpart.Length >= 10)
                        {
                            DataHolder.SpamProblemsFound += 1;
                            Problems.Add(new SpamProblem
                            {
                                URLID = DataHolder.SpamProblemsFound,
                                URLAddress = URL,
                                DetailsText = "We have found code before the <html> tag on this webpage. This could be a harmless design of your webpage or it could be malicous code injected into the page. Please inspect the pages source code.",
                                Issue = "Code before HTML tag"
                            });
                        }
                        if (lastpart.Length >= 10)
                        {
                            DataHolder.SpamProblemsFound += 1;
                            Problems.Add(new SpamProblem
                            {
                                URLID = DataHolder.SpamProblemsFound,
                                URLAddress = URL,
                                DetailsText = "We have found code after the </html> tag on this webpage. This could be a harmless design of your webpage or it could be malicous code injected into the page. Please inspect the pages source code.",
                                Issue = "Code after HTML tag"
                            });
                        }
                        // Splitting on n occurrences yields n+1 pieces, so Length > 2 means the
                        // closing tag appears at least twice. For example, "a</body>b</body>c"
                        // splits into three pieces.
                        if (lowercaseHtml.Split(new string[] { "</body>" }, StringSplitOptions.None).Length > 2)
                        {
                            DataHolder.SpamProblemsFound += 1;
                            Problems.Add(new SpamProblem
                            {
                                URLID = DataHolder.SpamProblemsFound,
                                URLAddress = URL,
                                DetailsText = "We have found two <body> tags on this webpage. This could be a harmless design of your webpage or it could be malicous code injected into the page. Please inspect the pages source code.",
                                Issue = "Two body tags"
                            });
                        }
                        // Same occurrence count as above, applied to "</html>".
                        if (lowercaseHtml.Split(new string[] { "</html>" }, StringSplitOptions.None).Length > 2)
                        {
                            DataHolder.SpamProblemsFound += 1;
                            Problems.Add(new SpamProblem
                            {
                                URLID = DataHolder.SpamProblemsFound,
                                URLAddress = URL,
                                DetailsText = "We have found two <html> tags on this webpage. This could be a harmless design of your webpage or it could be malicous code injected into the page. Please inspect the pages source code.",
                                Issue = "Two html tags"
                            });
                        }
                    }
                    catch
                    { }
                }
            }
            catch { }
            return Problems;
        }

        /// <summary>
        /// Collects links on the page that start with "http", point away from the page's host, and
        /// lead to pages that IsItAdultOrSpammy flags. Returns an empty list when there are no
        /// anchors or URL is not absolute. Each link is handled in its own try, so one bad link is
        /// skipped without ending the loop.
        /// </summary>
        public List<SpammyLink> LinksToSpammyDomainsCheck(string htmlToCheck, string URL, HtmlDocument doc)
        {
            List<SpammyLink> SpammyLinks = new List<SpammyLink>();
            HtmlNodeCollection links = doc.DocumentNode.SelectNodes("//a");
            if (links == null)
                return SpammyLinks;
         
            string OriginalURLHost = "";
            string NewURLHost = "";
            try
            {
                Uri uri1 = new Uri(URL);
                OriginalURLHost = uri1.Host;
            }
            catch{ return SpammyLinks; }

            foreach (HtmlNode item in links)
            {
                try
                {
                    if (item.Attributes["href"] == null) 
                        continue;
                    string currentLink = item.Attributes["href"].Value;
                    // Trimming first means stray spaces inside the href neither break the Uri
                    // parse nor split cache keys.
                    currentLink = currentLink.Trim();
                    try
                    {
                        // Relative hrefs such as "/about" cannot be parsed as absolute URIs, so
                        // they throw and are skipped.
                        Uri uri = new Uri(currentLink);
                        NewURLHost = uri.Host;
                    }
                    catch
                    {
                        continue;
                    }                       
                    Checker chk = new Checker();
                    // Links that chk.isItAHtmlFile rejects are skipped before any download
                    // happens.
                    if (chk.isItAHtmlFile(currentLink) == false)
                        continue;                     
                    if (currentLink.Contains(OriginalURLHost))
                       continue;
                    if (OriginalURLHost.Contains(NewURLHost))
                        continue;                      
                     if (currentLink.StartsWith("http") == false)
                        continue;
                    // Counts every link that reaches the fetch stage, whether its HTML then comes
                    // from the cache or the network.
                    DataHolder.ExternalLinksChecked += 1;
                    Logger.AddToActivityLog("Checking outbound link of for " + currentLink + " spammyness"); 
                    URLDownloadResult res = new URLDownloadResult();
                    bool containsKey = false;
                    // The cache is searched linearly for an exact, case-sensitive match on the
                    // trimmed link. The same target written with different case or a trailing
                    // slash is fetched again.
                    foreach (var pair in DataHolder.WebpageDownloadCache)
                    {
                        if (pair.Key == currentLink)
                        {
                            res.html = pair.Value;
                            containsKey = true;
                            break;
                        }
                    }
                    if (containsKey == false)
                    {
                        res = chk.downloadFullURLExternal(currentLink);
                        if (res.error == false)
                        {
                            // Only successful downloads are cached, so a failing link is tried
                            // again each time another page links to it.
                            DataHolder.WebpageDownloadCache.Add(new KeyValuePair<string, string>(currentLink, res.html));
                        }
                    }
                    if (res.error)
                        continue;
                    SpammyContentCheckResult result = IsItAdultOrSpammy(res.html);
                    if (result.Hit == true)
                    {
                        // The reasons become one comma-separated string, for example "casino,
                        // poker".
                        string reasons = string.Join(", ", result.Reasons).TrimEnd(' ').TrimEnd(',');
                        SpammyLinks.Add(new SpammyLink
                        {
                            URL = currentLink,
                            SpammyExplainer = reasons,
                            AnchorText = item.InnerText.Trim()

                        });
                    }
                }
                catch{}
            }

            return SpammyLinks;
        }

        /// <summary>
        /// Measures what share of a page's text words appear in DataHolder.AdultWords and
        /// DataHolder.SpamWords, and sets Hit when either share passes its setting. Any exception
        /// returns the result as it stood. A page with no text nodes is one such case: SelectNodes
        /// then returns null and the loop below throws.
        /// </summary>
        public static SpammyContentCheckResult IsItAdultOrSpammy(string HTMLOfWebsite)
        {
            SpammyContentCheckResult result = new SpammyContentCheckResult();
            try
            {
                // Ignore entries come one per line from settings and are compared with the
                // lowercased word, so an entry containing capitals never matches.
                List<string> WordsToIgnore = new List<string>(Properties.Settings.Default.IgnoreText.Split(Environment.NewLine));
                if (HTMLOfWebsite == null)
                    return result;
                HtmlDocument doc = new HtmlDocument();
                doc.OptionFixNestedTags = true;
                doc.LoadHtml(HTMLOfWebsite);
                string TextOnPage = "";

                // Text nodes are joined with no separator, so text ending one element and text
                // starting the next can merge into one word, e.g. "Home" and "About" become
                // "HomeAbout".
                foreach (HtmlNode item in doc.DocumentNode.SelectNodes("//text()"))
                {
                    TextOnPage += item.InnerText;
                }

                // Every character except ASCII letters, digits, %, space, dot and underscore is
                // deleted, including tabs and newlines. Words separated only by a line break
                // therefore fuse together before the split on spaces, and accented or non-Latin
                // letters vanish from inside words.
                string[] returnwords = Regex.Replace(TextOnPage, "[^a-zA-Z0-9% ._]", string.Empty).Split(' ');
                List<string> WordsWeCareAbout = new List<string>();

                foreach (string word in returnwords)
                {
                    // Words under three characters count neither as matches nor toward the
                    // denominator; for example "a big win" keeps only "big" and "win".
                    if (word.Length >= 3)
                        WordsWeCareAbout.Add(word.Trim());
                }

                double ResultHits = 0;
                double NotHits = 0;

                foreach (string word in WordsWeCareAbout)
                {
                    bool hit = false;

                    // A word counts as one hit at most, because the loop stops at the first
                    // matching entry. Reasons holds each matched word once, lowercased, and the
                    // spam pass below adds to the same list.
                    foreach (string adultword in DataHolder.AdultWords)
                    {
                        if (word.ToLower() == adultword.ToLower() && WordsToIgnore.Contains(word.ToLower()) == false)
                        {
                            if (result.Reasons.Contains(word.ToLower()) == false)
                                result.Reasons.Add(word.ToLower());
                            ResultHits += 1;
                            hit = true;
                            break;
                        }
                    }

                    if (hit == false)
                    {
                        NotHits += 1;
                    }
                }

                // Hits are divided by the number of words counted, so 5 hits in 100 words gives
                // 5%. With no words at all the result is NaN, which never passes the threshold.
                double percentage = (ResultHits / WordsWeCareAbout.Count) * 100;
                
                // The comparison is strict: with a setting of 5, exactly 5% does not trigger.
                // AdultPercentage is filled in only when the threshold is passed.
                if (percentage > Properties.Settings.Default.AdultHitPercentage)
                {
                    result.AdultPercentage = Math.Round(percentage);
                    result.Hit = true;
                }


                // check for spam content
                double ResultHitsSpam = 0;
                double NotHitsSpam = 0;


                // The spam pass uses the same words and the same denominator, so a word in both
                // lists counts toward both percentages.
                foreach (string word in WordsWeCareAbout)
                {
                    bool hitspam = false;

                    foreach (string spamword in DataHolder.SpamWords)
                    {
                        if (word.ToLower() == spamword.ToLower() && WordsToIgnore.Contains(word.ToLower()) == false)
                        {
                            if (result.Reasons.Contains(word.ToLower()) == false)
                                result.Reasons.Add(word.ToLower());
                            ResultHitsSpam += 1;
                            hitspam = true;
                            break;
                        }
                    }

                    if (hitspam == false)
                    {
                        NotHitsSpam += 1;
                    }
                }

                // For example, 3 spam words among 60 counted words gives 5%, which triggers only
                // if the setting is below 5.
                double spampercentage = (ResultHitsSpam / WordsWeCareAbout.Count) * 100;

                if (spampercentage > Properties.Settings.Default.SpamyHitPercentage)
                {
                    result.SpamPercentage = Math.Round(spampercentage);
                    result.Hit = true;
                }
            }
            catch (Exception){}
            return result;
        }

        /// <summary>
        /// Asks Google Safe Browsing whether URL is listed under four threat types for the Windows
        /// platform. Any exception during the request returns false, so a service that cannot be
        /// reached reads as not listed.
        /// </summary>
        public static bool IsItMalware(string URL)
        {           
                Logger.AddToActivityLog("Checking if website is listed as hosting malware by Google...");             
                string value = @"
            {
            'client': {
                'clientId':      'Example Tools - Outbound Link Checker',
                'clientVersion': '0.1'
            },
            'threatInfo': {
                'threatTypes':      ['MALWARE', 'SOCIAL_ENGINEERING', 'UNWANTED_SOFTWARE', 'POTENTIALLY_HARMFUL_APPLICATION'],
                'platformTypes':    ['WINDOWS'],
                'threatEntryTypes': ['URL'],
                'threatEntries': [
                {'url': '" + URL + @"'}
                ]
            }
            }";
                string response = "";
                try
                {
                    // WebClient.UploadString throws on a non-success HTTP status as well as on
                    // network errors, and both land in the catch.
                    using (var client = new WebClient())
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/json";
                        response = client.UploadString("https://safebrowsing.googleapis.com/v4/threatMatches:find?key=YOUR_SAFE_BROWSING_API_KEY", "POST", value);
                    }
                }
                catch
                {
                    return false;
                }

                // The service replies with an empty JSON object when nothing matches. Any reply
                // text containing "threatEntryType", "matches" or "threat" is taken as a listing.
                if (response.Contains("threatEntryType"))
                    return true;
                if (response.Contains("matches"))
                    return true;
                if (response.Contains("threat"))
                    return true;
            return false; 
        }

        /// <summary>
        /// Treats a page as foreign when its title plus description content holds more than ten
        /// characters outside a small ASCII set, counted after lowercasing and stripping common
        /// punctuation.
        /// </summary>
        public static bool Foreign(string HTMLOfWebsite)
        {
            if (HTMLOfWebsite == null)
                return false;
            Logger.AddToActivityLog("Checking if page is Foreign by looking at title and description tags...");
            HtmlDocument doc = new HtmlDocument();
            doc.OptionFixNestedTags = true;
            doc.LoadHtml(HTMLOfWebsite);
            string titleandtags = "";
            if (doc.DocumentNode != null)
            {
                HtmlNode titlediv = doc.DocumentNode.SelectSingleNode("//title");
                if (titlediv != null)
                {
                    titleandtags = titlediv.InnerText;
                }
                HtmlNodeCollection metakeys = doc.DocumentNode.SelectNodes("//meta");
                if (metakeys != null)
                {
                    foreach (HtmlNode node in metakeys)
                    {
                        // Only meta tags whose name is "description", in any case, with content
                        // longer than five characters contribute. Their content is appended
                        // straight after the title with no separator.
                        if (node.HasAttributes && node.Attributes["name"] != null && node.Attributes["name"].Value.ToLower() == "description" && node.Attributes["content"] != null && node.Attributes["content"].Value != null && node.Attributes["content"].Value.Length > 5)
                        {
                            titleandtags += node.Attributes["content"].Value;
                        }
                    }
                }

                // Fewer than ten characters of title and description returns false before any
                // counting, e.g. a lone "Home" title.
                if (titleandtags.Length < 10)
                    return false;

                // Lowercases the text and removes typographic quotes, currency signs, dashes,
                // brackets and other punctuation so that they do not count against the text below.
                titleandtags = titleandtags.ToLower().Replace("”","").Replace("“", "").Replace("£", "").Replace("$","").Replace("\t","").Replace("\n", "").Replace("\r","").Replace(")", "").Replace("(", "")
                    .Replace("%", "").Replace("=", "").Replace("’", "").Replace("–","").Replace("-", "").Replace(".", "").Replace("&", "").Replace(";", "")
                    .Replace(":", "").Replace(",", "").Replace("|", "").Replace("#", "").Replace("?", "").Replace("!","");
                double Correct = 0;
                double NotCorrect = 0;
                // The allowed set is the 26 ASCII lowercase letters, the ten digits and a few
                // separators. Anything else, including accented letters such as "é", counts as not
                // correct.
                List<char> GoodChars = new List<char>() { 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z',
                    '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', ':', ';', '@', '-', '/', '\\', ' ', '"','\'' };
                // Whitespace is skipped and counts toward neither tally.
                foreach (char item in titleandtags.ToCharArray())
                {
                    if (Char.IsWhiteSpace(item) != true)
                    {
                        if (GoodChars.Contains(item))
                        {
                            Correct += 1;
                        }
                        else
                        {
                            NotCorrect += 1;
                            continue;
                        }                        
                    }
                }
                // This is an absolute count, not a ratio: eleven non-ASCII letters in a long
                // English title make the page foreign, while ten do not.
                if (NotCorrect > 10)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;           
        }
    }
}
