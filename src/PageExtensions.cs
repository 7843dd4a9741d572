using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DorveDor.Dnn.JQuery
{
	/// <summary>
	/// Extension methods for the the <see cref="T:System.Web.UI.Page"/> class.
	/// </summary>
	public static class PageExtensions
	{
		/// <summary>
		/// Keeps track of the stylesheets that would have been added on the page already.
		/// </summary>
		/// <remarks>
		/// The <c>List&lt;string&gt;</c> value holds the paths.
		/// </remarks>
		private static readonly string AddedStylesheetsKey = typeof (PageExtensions).FullName + "$AddedStylesheets";

		/// <summary>
		/// The key for the added conditional stylesheets.
		/// </summary>
		/// <remarks>
		/// The <c>Dictionary&lt;string, List&lt;string&gt;&gt;</c> holds the conditionals as key and a list of
		/// paths as value.
		/// </remarks>
		private static readonly string AddedConditionalStylesheetsKey = typeof (PageExtensions).FullName + "$AddedConditionalStylesheets";

		/// <summary>
		/// Adds a stylesheet to the page.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="url">The URL.</param>
		/// <exception cref="System.ArgumentNullException">
		///             <list type="bullet">
		///             <item>
		///             <description>page</description>
		///             </item>
		///             <item>
		///             <description>url</description>
		///             </item>
		///             </list>
		/// </exception>
		public static void AddStylesheet(this Page page, string url)
		{
			if (null == page)
				throw new ArgumentNullException("page");
			// Empty strings are rejected as well as null, both reported as ArgumentNullException.
			if (string.IsNullOrEmpty(url))
				throw new ArgumentNullException("url");

			// Well-formed strings become relative or absolute URIs; anything else goes to the
			// absolute-only constructor, which throws UriFormatException when the text is not an
			// absolute URI.
			var uri = Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute)
				          ? new Uri(url, UriKind.RelativeOrAbsolute)
				          : new Uri(url);
			AddStylesheet(page, uri);
		}

		/// <summary>
		/// Adds a stylesheet to the page.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="uri">The URI.</param>
		/// <exception cref="System.ArgumentNullException">
		///             <list type="bullet">
		///             <item>
		///             <description>page</description>
		///             </item>
		///             <item>
		///             <description>uri</description>
		///             </item>
		///             </list>
		/// </exception>
		public static void AddStylesheet(this Page page, Uri uri)
		{
			if (null == page)
				throw new ArgumentNullException("page");
			if (null == uri)
				throw new ArgumentNullException("uri");

			// Get the added stylesheets list.
			var addedStylesheets = page.Items[AddedStylesheetsKey] as List<string>;
			// The list is created lazily once per page instance; page.Items lives only for the
			// current request, so duplicates are suppressed per request, never across requests.
			if (null == addedStylesheets)
			{
				addedStylesheets = new List<string>();
				page.Items[AddedStylesheetsKey] = addedStylesheets;
			}

			// Paths are compared as exact strings, so "a.css" and "./a.css" or differing letter
			// case count as different stylesheets and both get added.
			var path = uri.ToString();
			// A second call with the same path does nothing, which keeps the first link's position
			// in the header.
			if (!addedStylesheets.Contains(path))
			{
				addedStylesheets.Add(path);

				// Create the stylesheet link.
				var stylesheetLink = new HtmlLink { Href = path };
				// The rel and type attributes are set explicitly so browsers treat the link as a
				// CSS stylesheet.
				stylesheetLink.Attributes.Add("rel", "stylesheet");
				stylesheetLink.Attributes.Add("type", "text/css");

				// Add the stylesheet link to the header.
				page.Header.Controls.Add(stylesheetLink);
			}
		}

		/// <summary>
		/// Adds the stylesheet to the page conditional to the specified condition.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="condition">The condition where the stylesheet url would be embedded in.</param>
		/// <param name="url">The URL.</param>
		/// <exception cref="System.ArgumentNullException">
		///             <list type="bullet">
		///             <item>
		///             <description>page</description>
		///             </item>
		///             <item>
		///             <description>condition</description></item>
		///             <item>
		///             <description>url</description>
		///             </item>
		///             </list>
		/// </exception>
		public static void AddConditionalStylesheet(this Page page, string condition, string url)
		{
			if (null == page)
				throw new ArgumentNullException("page");
			// An empty condition is rejected along with null, since it would produce an unusable
			// conditional comment.
			if (string.IsNullOrEmpty(condition))
				throw new ArgumentNullException("condition");
			if (string.IsNullOrEmpty(url))
				throw new ArgumentNullException("url");

			var uri = Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute)
				          ? new Uri(url, UriKind.RelativeOrAbsolute)
				          : new Uri(url);
			AddConditionalStylesheet(page, condition, uri);
		}

		/// <summary>
		///      Adds the stylesheet to the page conditional to the specified condition.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="condition">The condition where the stylesheet url would be embedded in.</param>
		/// <param name="uri">The URI.</param>
		public static void AddConditionalStylesheet(this Page page, string condition, Uri uri)
		{
			if (null == page)
				throw new ArgumentNullException("page");
			if (string.IsNullOrEmpty(condition))
				throw new ArgumentNullException("condition");
			if (null == uri)
				throw new ArgumentNullException("uri");

			// Get the added stylesheets dictionary.
			var addedStylesheetsDictionary = page.Items[AddedConditionalStylesheetsKey] as Dictionary<string, List<string>>;
			if (null == addedStylesheetsDictionary)
			{
				addedStylesheetsDictionary = new Dictionary<string, List<string>>();
				page.Items[AddedConditionalStylesheetsKey] = addedStylesheetsDictionary;
			}

			// Make sure there is a list of paths for the condition.
			if (!addedStylesheetsDictionary.ContainsKey(condition) ||
			    addedStylesheetsDictionary[condition] == null)
			{
				addedStylesheetsDictionary[condition] = new List<string>();
			}

			// Add the conditional stylesheet if it hasn't been added already.
			var path = uri.ToString();
			// Deduplication is per condition: the same path under two different conditions yields
			// two comments in the header, while a repeat under one condition is skipped.
			if (!addedStylesheetsDictionary[condition].Contains(path))
			{
				addedStylesheetsDictionary[condition].Add(path);

				// Create the conditional HTML literal.
				var literal = new Literal
				{ Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, 
				"<!--[if {0}]><link rel=\"stylesheet\" href=\"{1}\" type=\"text/css\" /><![endif]-->", condition, uri) };

				// Add the conditional HTML literal to the header.
				page.Header.Controls.Add(literal);
			}
		}
	}
}
