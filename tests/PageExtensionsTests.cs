/*
 * Tests, under xUnit, the page extension methods that add stylesheet links to a page's head. Each
 * test renders a real page whose Load handler makes the calls, then reads the head markup with
 * regular expressions. The tests pin down the link markup, the skipping of repeats by URL and by
 * condition, that nothing carries over between pages, and which exceptions bad arguments raise.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Xunit;

namespace DorveDor.Dnn.JQuery.Tests
{
	public class PageExtensionsTests
	{
		/// <summary>
		/// Builds a page with a head, makes the calls during its load and returns the rendered HTML.
		/// </summary>
		private static string Render(Action<Page> load)
		{
			// The added links are expected in this head's output, ahead of the title it renders.
			var page = new Page();
			page.Controls.Add(new HtmlHead());
			// The calls run inside Load, so they happen during the page lifecycle that
			// ProcessRequest drives.
			page.Load += (sender, e) => load(page);
			var writer = new StringWriter();
			// ProcessRequest runs the page and writes its markup into writer through the response.
			page.ProcessRequest(new HttpContext(new HttpRequest("page.aspx", "http://localhost/page.aspx", string.Empty), new HttpResponse(writer)));
			return writer.ToString();
		}

		/// <summary>
		/// The values that <paramref name="pattern"/>'s first group takes in <paramref name="html"/>, in order.
		/// </summary>
		private static string[] Matches(string html, string pattern)
		{
			// Every pattern passed must hold one capture group, and no match gives an empty array.
			return Regex.Matches(html, pattern).Cast<Match>().Select(match => match.Groups[1].Value).ToArray();
		}

		private static void AssertParamName(string expected, Action call)
		{
			// Assert.Throws accepts only exactly ArgumentNullException, so empty strings must
			// raise it too, not a plain ArgumentException.
			Assert.Equal(expected, Assert.Throws<ArgumentNullException>(call).ParamName);
		}

		[Fact]
		public void AddStylesheet_AddsLinkToHead()
		{
			var html = Render(page => page.AddStylesheet("/css/site.css"));

			Assert.StartsWith("<head><link href=\"/css/site.css\" rel=\"stylesheet\" type=\"text/css\" /><title>", html);
		}

		[Fact]
		public void AddConditionalStylesheet_AddsConditionalCommentToHead()
		{
			var html = Render(page => page.AddConditionalStylesheet("lt IE 9", "/css/ie.css"));

			// The conditional link puts rel before href, unlike the plain link, and the patterns
			// below rely on each order.
			Assert.StartsWith("<head><!--[if lt IE 9]><link rel=\"stylesheet\" href=\"/css/ie.css\" type=\"text/css\" /><![endif]--><title>", html);
		}

		[Fact]
		public void AddStylesheet_SkipsRepeatOfStringOrUriAndKeepsOrder()
		{
			var html = Render(page =>
			{
				page.AddStylesheet("/css/a.css");
				page.AddStylesheet(new Uri("/css/b.css", UriKind.Relative));
				page.AddStylesheet("/css/a.css");
				page.AddStylesheet(new Uri("/css/a.css", UriKind.Relative));
				page.AddStylesheet("/css/b.css");
			});

			// The sequence a, b, a, a, b yields a then b: a string and a Uri with the same text
			// count as one, and first-added order is kept.
			Assert.Equal(new[] { "/css/a.css", "/css/b.css" }, Matches(html, "<link href=\"([^\"]*)\""));
		}

		[Fact]
		public void AddConditionalStylesheet_SkipsRepeatPerCondition()
		{
			var html = Render(page =>
			{
				page.AddConditionalStylesheet("IE 7", "/css/ie.css");
				page.AddConditionalStylesheet("IE 7", new Uri("/css/ie.css", UriKind.Relative));
				page.AddConditionalStylesheet("lt IE 9", "/css/ie.css");
			});

			// The Uri call under IE 7 repeats the first call and is dropped, while the same file
			// under lt IE 9 is kept.
			Assert.Equal(new[] { "IE 7", "lt IE 9" }, Matches(html, @"<!--\[if ([^\]]*)\]><link rel=""stylesheet"" href=""/css/ie.css"""));
		}

		[Fact]
		public void FreshPageStartsEmpty()
		{
			Action<Page> load = page =>
			{
				page.AddStylesheet("/css/site.css");
				page.AddConditionalStylesheet("IE", "/css/ie.css");
			};
			Render(load);
			// The second render must still hold one link and one conditional comment, so what one
			// page added does not carry into the next.
			var html = Render(load);

			Assert.Equal(new[] { "/css/site.css" }, Matches(html, "<link href=\"([^\"]*)\""));
			Assert.Equal(new[] { "IE" }, Matches(html, @"<!--\[if ([^\]]*)\]>"));
		}

		[Fact]
		public void NullOrEmptyArgumentsThrowArgumentNullException()
		{
			var uri = new Uri("/css/site.css", UriKind.Relative);
			AssertParamName("page", () => PageExtensions.AddStylesheet(null, "/css/site.css"));
			AssertParamName("page", () => PageExtensions.AddStylesheet(null, uri));
			AssertParamName("page", () => PageExtensions.AddConditionalStylesheet(null, "IE", "/css/site.css"));
			AssertParamName("page", () => PageExtensions.AddConditionalStylesheet(null, "IE", uri));
			AssertParamName("url", () => new Page().AddStylesheet((string)null));
			AssertParamName("url", () => new Page().AddStylesheet(string.Empty));
			AssertParamName("url", () => new Page().AddConditionalStylesheet("IE", string.Empty));
			AssertParamName("uri", () => new Page().AddStylesheet((Uri)null));
			AssertParamName("uri", () => new Page().AddConditionalStylesheet("IE", (Uri)null));
			AssertParamName("condition", () => new Page().AddConditionalStylesheet(null, "/css/site.css"));
			AssertParamName("condition", () => new Page().AddConditionalStylesheet(string.Empty, uri));
		}

		[Fact]
		public void MalformedUrlThrowsUriFormatException()
		{
			// The string overloads parse their text as a URI, so text that is not one fails with
			// UriFormatException.
			Assert.Throws<UriFormatException>(() => new Page().AddStylesheet("not a url"));
			Assert.Throws<UriFormatException>(() => new Page().AddConditionalStylesheet("IE", "not a url"));
		}
	}
}
