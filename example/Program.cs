using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace DorveDor.Dnn.JQuery.Example
{
	/// <summary>
	/// A theme whose fields serialize as the names that the stylesheets use.
	/// </summary>
	public enum Theme
	{
		[SerializeAs("ui-lightness")]
		Light
	}

	public static class Program
	{
		/// <summary>
		/// Does the host's part: a page with a head, the calls in its load, the page rendered to standard output.
		/// </summary>
		public static void Main()
		{
			var page = new Page();
			page.Controls.Add(new HtmlHead());
			page.Load += (sender, e) =>
			{
				page.AddStylesheet("/css/site.css");
				page.AddStylesheet("/css/theme.css");
				page.AddStylesheet("/css/site.css");
				page.AddStylesheet(new Uri("/css/print.css", UriKind.Relative));
				page.AddConditionalStylesheet("lt IE 9", "/css/ie.css");
			};
			var writer = new StringWriter();
			page.ProcessRequest(new HttpContext(new HttpRequest("page.aspx", "http://localhost/page.aspx", string.Empty), new HttpResponse(writer)));
			Console.WriteLine(writer);

			var serializeAs = typeof (Theme).GetField("Light").GetCustomAttribute<SerializeAsAttribute>();
			Console.WriteLine("Theme.Light serializes as: {0}", serializeAs.Value);
		}
	}
}
