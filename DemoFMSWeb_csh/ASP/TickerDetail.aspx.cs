/*
 * Renders a ticker detail page. It reads a ticker from the request, looks it up with
 * GetFundamentals, and writes the company name, exchange and ticker, all HTML-encoded, followed by
 * the fundamentals table and a buy link. The constructor fills shared static state once: the
 * string resource and the wrapped file dependencies. FrameworkInitialize then installs that
 * resource, builds the control tree and registers the dependencies for each instance. The render
 * method mixes literal markup with three user controls (head, begin and end), picking each by its
 * position in Controls. Every render step sits between optional tracing calls, which do nothing
 * when the tracing helper type cannot be loaded.
 */
namespace ASP {
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using FMStocks_Bus;
    using FMStocks_DB;
    using AttributeCollection=System.Web.UI.AttributeCollection;
    
    /// <summary>
    /// Implementing IRequiresSessionState gives this handler read-write session state while it
    /// processes a request. The page logic and the fields used in rendering come from the base
    /// class _TickerDetail.
    /// </summary>
    [CompilerGlobalScopeAttribute()]
    public class tickerdetail_aspx : DemoFMSWeb_csh._TickerDetail, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// This flag is static, so it is shared by every instance; the first constructor to run
        /// sets it, and the resource read and dependency wrapping run only once per type. Until it
        /// is true, the two fields below are null.
        /// </summary>
        private static bool __initialized;
        
        /// <summary>
        /// FrameworkInitialize passes this to SetStringResourcePointer, which is what lets
        /// WriteUTF8ResourceString in the render method write from it.
        /// </summary>
        private static object __stringResource;

        /// <summary>
        /// This holds the wrapped list of the page and its three user-control files, which every
        /// instance adds to itself in FrameworkInitialize.
        /// </summary>
        private static object __fileDependencies;

        [DebuggerNonUserCodeAttribute()]
        public tickerdetail_aspx() {
            AppRelativeVirtualPath = "~/TickerDetail.aspx";
            // Only the first instance reads the resource and wraps the four dependency paths;
            // later instances reuse the static results.
            if ((ASP.tickerdetail_aspx.__initialized == false)) {
                ASP.tickerdetail_aspx.__stringResource = this.ReadStringResource();
                string[] fileDependencies = new string[] {
                        "~/TickerDetail.aspx",
                        "~/t_head.ascx",
                        "~/t_begin.ascx",
                        "~/t_end.ascx"};
                ASP.tickerdetail_aspx.__fileDependencies = this.GetWrappedFileDependencies(fileDependencies);
                ASP.tickerdetail_aspx.__initialized = true;
            }
            // This runs for every instance, not only the first, and ScriptTimeout is counted in
            // seconds, so each request gets a 30000000-second limit.
            base.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// The context's profile is cast to DefaultProfile, and the cast throws
        /// InvalidCastException if the configured profile is another type.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// Each of the three tracing methods is looked up once when the type is initialized; a null
        /// result turns the matching wrapper below into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");

        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");

        /// <summary>
        /// This creates the head control, stores it in the base-class field _t_head1, binds it to
        /// this page and gives it the ID matching that field. The trace call passes the control
        /// with fixed arguments and does nothing when tracing is unavailable.
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        private t_head_ascx __BuildControl_t_head1() {
            t_head_ascx __ctrl;
            __ctrl = new t_head_ascx();
            this._t_head1 = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "_t_head1";
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    null,
                    779,
                    44,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Because throwOnError is false, Type.GetType returns null rather than throwing when the
        /// tracing assembly is absent, and then this returns null. GetMethod also returns null if
        /// no public method has that name.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            Type helper = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", throwOnError: false, ignoreCase: false);
            if ((helper != null)) {
                return helper.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// The target passed to Invoke is null because the helpers are invoked as static methods;
        /// the caller's array becomes the argument list.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        private void __PageInspector_BeginRenderTracing(object[] parameters) {
            if ((__PageInspector_BeginRenderTracingMethod != null)) {
                __PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }

        private void __PageInspector_EndRenderTracing(object[] parameters) {
            if ((__PageInspector_EndRenderTracingMethod != null)) {
                __PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// This follows the same steps as the head builder, storing the begin control in _t_begin1.
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        private t_begin_ascx __BuildControl_t_begin1() {
            t_begin_ascx __ctrl;
            __ctrl = new t_begin_ascx();
            this._t_begin1 = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "_t_begin1";
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    null,
                    946,
                    46,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// This follows the same steps again, storing the end control in _t_end1.
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        private t_end_ascx __BuildControl_t_end1() {
            t_end_ascx __ctrl;
            __ctrl = new t_end_ascx();
            this._t_end1 = __ctrl;
            __ctrl.InitializeAsUserControl(this.Page);
            __ctrl.ID = "_t_end1";
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    null,
                    1682,
                    42,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Culture is initialized before any child is built. The head, begin and end controls are
        /// added in that order, so they land at Controls[0], [1] and [2], which the render method
        /// indexes directly; reordering the adds would render the wrong control at each spot. The
        /// render delegate replaces default child rendering, so the children appear only where
        /// __Render__control1 calls RenderControl.
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(tickerdetail_aspx __ctrl) {
            this.InitializeCulture();
            t_head_ascx __control2 = this.__BuildControl_t_head1();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__control2);
            t_begin_ascx __control3 = this.__BuildControl_t_begin1();
            __parser.AddParsedSubObject(__control3);
            t_end_ascx __control4 = this.__BuildControl_t_end1();
            __parser.AddParsedSubObject(__control4);
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }

        /// <summary>
        /// This writes the whole response in one pass, in document order. Literal markup, the child
        /// controls and inline code alternate, and each piece is wrapped in Begin/EndRenderTracing.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    473,
                    219,
                    false});
    Response.Buffer = true;
    // Request[...] searches the query string, form, cookies and server variables in turn. A
    // missing key and an empty value both send the request to TickerList.aspx.
    ticker = Request["ticker"];
    if (string.IsNullOrEmpty(ticker))
    {
        Server.Transfer("TickerList.aspx");
    }

            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    692,
                    18,
                    true});
            __w.Write("\r\n<html>\r\n<head>\r\n");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            // Index 0 is the head control, the first one added in __BuildControlTree.
            parameterContainer.Controls[0].RenderControl(__w);
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    823,
                    52,
                    true});
            __w.Write("\r\n\r\n\t<title>Ticker Detail</title>\r\n</head>\r\n<body>\r\n");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            // Index 1 is the begin control.
            parameterContainer.Controls[1].RenderControl(__w);
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    992,
                    6,
                    true});
            __w.Write("\r\n\r\n\r\n");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    998,
                    95,
                    false});
    // GetFundamentals fills Company and Exchange through ref parameters and returns the value
    // tested for EOF. The name and exchange heading is written only when EOF is false, so a ticker
    // with no data gets no heading while the rest of the page still renders.
    rs = obj.GetFundamentals(ticker, ref Company, ref Exchange);
    if (!rs.EOF)
    {
        
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1093,
                    37,
                    true});
            __w.Write("\r\n   <span class=\"BulletNumber\">\r\n   ");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1130,
                    12,
                    false});
            // Company, Exchange and ticker are HTML-encoded, so a value like A&B is written as
            // A&amp;B.
            __w.Write(HttpUtility.HtmlEncode(Company));
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1142,
                    2,
                    true});
            __w.Write(" (");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1144,
                    13,
                    false});
            __w.Write(HttpUtility.HtmlEncode(Exchange));
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1157,
                    22,
                    true});
            __w.Write(")\r\n   </span><br>\r\n   ");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1179,
                    11,
                    false});
            __w.Write(HttpUtility.HtmlEncode(ticker));
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1190,
                    8,
                    true});
            __w.Write("<p>\r\n   ");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1198,
                    12,
                    false});
    }

            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1210,
                    259,
                    true});
            // This markup block comes from the string resource installed in FrameworkInitialize,
            // not from a literal in this method.
            WriteUTF8ResourceString(__w, 2914, 259, true);
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1469,
                    30,
                    false});
    // ShowFundamentals is a base-class method. Its output lands between the resource markup above
    // and the closing table tag written next.
    ShowFundamentals();

            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1499,
                    47,
                    true});
            __w.Write("\r\n</table>\r\n<p>\r\n<a href=\"BuyStock.aspx?ticker=");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1546,
                    11,
                    false});
            // The ticker is URL-encoded first and then attribute-encoded, so A&B becomes A%26B in
            // the href and a space becomes a plus sign.
            __w.Write(HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(ticker)));
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1557,
                    35,
                    true});
            __w.Write("&execute=yes\">Buy this stock</a>.\r\n");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1592,
                    21,
                    false});
    // rs is cleared after the last step that uses it.
    rs = null;

            __PageInspector_EndRenderTracing(new object[] {
                    __w});
            // Index 2 is the end control, rendered just before the closing body and html tags.
            parameterContainer.Controls[2].RenderControl(__w);
            __PageInspector_BeginRenderTracing(new object[] {
                    __w,
                    "/DemoFMSWeb_csh/TickerDetail.aspx",
                    1724,
                    22,
                    true});
            __w.Write("\r\n\r\n</body>\r\n</html>\r\n");
            __PageInspector_EndRenderTracing(new object[] {
                    __w});
        }

        /// <summary>
        /// The string resource pointer is set first, then the control tree and render delegate are
        /// built, then the dependencies are added. ValidateInput marks the request collections for
        /// validation, which takes place when they are read, such as Request["ticker"] during
        /// rendering.
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(ASP.tickerdetail_aspx.__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(ASP.tickerdetail_aspx.__fileDependencies);
            this.Request.ValidateInput();
        }

        /// <summary>
        /// This returns a fixed number that stands for this page type.
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -1885228176;
        }

        /// <summary>
        /// Processing passes straight to the base Page, whose lifecycle ends by calling the render
        /// delegate set in __BuildControlTree.
        /// </summary>
        [DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
#pragma warning restore 1591
