/*
 * Two ASP.NET Web Forms handlers render the account summary and portfolio pages from their
 * code-behind base classes. Each handler's constructor fills shared static state once: a string
 * resource and a wrapped list of file dependencies. FrameworkInitialize then builds a control tree
 * of three user controls (head, begin, end) and installs a render delegate. That delegate writes
 * literal HTML between the three controls, in order, and calls into base-class members for the
 * data. Every render and build step is wrapped in calls to optional tracing helpers, which are
 * resolved by reflection and do nothing when the helper type cannot be loaded.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ASP
{
    /// <summary>
    /// Request handler for the account summary page. It extends the code-behind class, which
    /// supplies summary, mv, ti, balance and the _t_head1/_t_begin1/_t_end1 fields assigned below.
    /// IRequiresSessionState gives it read-write session access.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScope]
    public class accountsummary_aspx : DemoFMSWeb_csh._AccountSummary, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
    {
        /// <summary>
        /// Static, so it is shared by every instance of this handler; the first constructor that
        /// sees it false fills the two fields below, and later instances reuse them.
        /// </summary>
        private static bool __initialized;
        /// <summary>
        /// Loaded once by ReadStringResource and handed to SetStringResourcePointer in
        /// FrameworkInitialize on every request.
        /// </summary>
        private static object __stringResource;
        /// <summary>
        /// Wrapped form of the dependency paths built in the constructor; FrameworkInitialize
        /// attaches it to each page instance.
        /// </summary>
        private static object __fileDependencies;

        [System.Diagnostics.DebuggerNonUserCode]
        public accountsummary_aspx()
        {
            // Set before the static block so that ReadStringResource and
            // GetWrappedFileDependencies resolve against this page's virtual path.
            AppRelativeVirtualPath = "~/AccountSummary.aspx";
            // Only the first instance reads the resource and builds the dependency list; without
            // the flag each request would repeat that work.
            if ((__initialized == false))
            {
                __stringResource = ReadStringResource();
                // The array holds the page itself plus the three user controls placed in its tree;
                // if a control is added to or removed from the tree, this list needs the same
                // change.
                var deps = new string[4];
                deps[0] = "~/AccountSummary.aspx";
                deps[1] = "~/t_head.ascx";
                deps[2] = "~/t_begin.ascx";
                deps[3] = "~/t_end.ascx";
                // The wrapped result, not the raw array, is what AddWrappedFileDependencies
                // expects later.
                __fileDependencies = GetWrappedFileDependencies(deps);
                __initialized = true;
            }
            // ScriptTimeout is measured in seconds, so this value gives a very long limit to every
            // request that constructs the page.
            Server.ScriptTimeout = 30000000;
        }

        /// <summary>
        /// Typed view of the request's profile; the cast assumes Context.Profile is a
        /// DefaultProfile.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile
        {
            get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
        }

        /// <summary>
        /// Shortcut to the HttpApplication serving the current request.
        /// </summary>
        protected global::System.Web.HttpApplication ApplicationInstance
        {
            get { return Context.ApplicationInstance; }
        }

        /// <summary>
        /// Creates the head user control and stores it in _t_head1 before returning. The render
        /// delegate later reads g_AccountID through that field, so the assignment must stay.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private t_head_ascx __BuildControl_t_head1()
        {
            var __ctrl = new t_head_ascx();
            _t_head1 = __ctrl;
            // Binds the control to this page so that its own lifecycle runs with the page's.
            __ctrl.InitializeAsUserControl(Page);
            // The fixed ID gives the control a stable name in the page's control tree.
            __ctrl.ID = "_t_head1";
            // Slot 0 holds the control; slot 1 stays null here, unlike the render calls, which put
            // the page path there. The remaining slots are passed through unchanged.
            object[] __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __ctrl;
            __PageInspectorParameters[2] = 622;
            __PageInspectorParameters[3] = 44;
            __PageInspectorParameters[4] = false;
            // Does nothing when the tracing helper could not be resolved.
            __PageInspector_SetTraceData(__PageInspectorParameters);
            return __ctrl;
        }

        /// <summary>
        /// Looks up a static helper method by name on a tracing type named by its
        /// assembly-qualified name. Returns null if the type or the method is missing, so callers
        /// must test for null.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
        {
            // The second argument is throwOnError: false, so a missing assembly yields null rather
            // than an exception. The third turns off case-insensitive matching.
            Type type = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((type != null))
            {
                return type.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// Forwards the control-tracing data to the resolved helper; the null target in Invoke
        /// means a static method is called.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            if ((__PageInspector_SetTraceDataMethod != null))
            {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Opens a traced span around a block of output; each call in the render delegate is
        /// followed by a matching EndRenderTracing on the same writer.
        /// </summary>
        private void __PageInspector_BeginRenderTracing(object[] parameters)
        {
            if ((__PageInspector_BeginRenderTracingMethod != null))
            {
                __PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Closes the span opened by the latest BeginRenderTracing, taking only the writer.
        /// </summary>
        private void __PageInspector_EndRenderTracing(object[] parameters)
        {
            if ((__PageInspector_EndRenderTracingMethod != null))
            {
                __PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Same pattern as the head control: it creates t_begin_ascx, stores it in _t_begin1, names
        /// it and records trace data.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private t_begin_ascx __BuildControl_t_begin1()
        {
            var __ctrl = new t_begin_ascx();
            _t_begin1 = __ctrl;
            __ctrl.InitializeAsUserControl(Page);
            __ctrl.ID = "_t_begin1";
            object[] __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __ctrl;
            __PageInspectorParameters[2] = 791;
            __PageInspectorParameters[3] = 46;
            __PageInspectorParameters[4] = false;
            __PageInspector_SetTraceData(__PageInspectorParameters);
            return __ctrl;
        }

        /// <summary>
        /// Creates the end user control and stores it in _t_end1; it becomes child index 2 in the
        /// page's control collection.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private t_end_ascx __BuildControl_t_end1()
        {
            var __ctrl = new t_end_ascx();
            _t_end1 = __ctrl;
            __ctrl.InitializeAsUserControl(Page);
            __ctrl.ID = "_t_end1";
            object[] __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __ctrl;
            __PageInspectorParameters[2] = 2128;
            __PageInspectorParameters[3] = 42;
            __PageInspectorParameters[4] = false;
            __PageInspector_SetTraceData(__PageInspectorParameters);
            return __ctrl;
        }

        /// <summary>
        /// Builds the page tree. Because a render delegate is installed, the literal HTML is not
        /// added as controls, so the page ends up with exactly three children, in this order: head
        /// (index 0), begin (index 1), end (index 2).
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private void __BuildControlTree(accountsummary_aspx __ctrl)
        {
            // Runs before any child control is created, so the culture is set before the controls
            // are built.
            InitializeCulture();
            var t_head1 = __BuildControl_t_head1();
            // AddParsedSubObject appends each control to the page's Controls collection. The call
            // order fixes the indices that __Render__control1 uses, so reordering these lines
            // changes where each control's output appears.
            System.Web.UI.IParserAccessor __parser = (System.Web.UI.IParserAccessor)(__ctrl);
            __parser.AddParsedSubObject(t_head1);
            var t_begin1 = __BuildControl_t_begin1();
            __parser.AddParsedSubObject(t_begin1);
            var t_end1 = __BuildControl_t_end1();
            __parser.AddParsedSubObject(t_end1);
            // From here on the page renders through __Render__control1 instead of the default
            // child-by-child rendering; the delegate decides where each child's output goes.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(__Render__control1));
        }

        /// <summary>
        /// Writes the whole page. parameterContainer is the page itself, so Controls[0..2] are the
        /// head, begin and end controls added in __BuildControlTree. Each output block sits between
        /// a Begin/End tracing pair, and new output should follow the same pairing.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {
            object[] __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 479;
            __PageInspectorParameters[3] = 54;
            __PageInspectorParameters[4] = false;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Turns on response buffering at the start of rendering, before any HTML is written.
            global::System.Web.HttpContext.Current.Response.Buffer = true;
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 533;
            __PageInspectorParameters[3] = 20;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            __w.Write("\r\n\r\n<html>\r\n<head>\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            // Output of the head user control goes inside the head element, ahead of the title.
            parameterContainer.Controls[0].RenderControl(__w);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 666;
            __PageInspectorParameters[3] = 54;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            __w.Write("\r\n\r\n\t<title>Account Summary</title>\r\n</head>\r\n<body>\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            // Output of the begin user control opens the body, ahead of the summary table.
            parameterContainer.Controls[1].RenderControl(__w);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 837;
            __PageInspectorParameters[3] = 4;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            __w.Write("\r\n\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 841;
            __PageInspectorParameters[3] = 86;
            __PageInspectorParameters[4] = false;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Fills mv, ti and balance by reference for the account ID held by the head control.
            // It runs after that control has rendered and before any figure is written, so the
            // values below come from this call.
            summary.GetSummary(System.SystemExtensions.ToInt(_t_head1.g_AccountID), ref mv, ref ti, ref balance);
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 927;
            __PageInspectorParameters[3] = 108;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // The section heading is left open so that the account ID can be written straight
            // after it.
            __w.Write("\r\n<table cellpadding=\"0\" cellspacing=\"0\">\r\n\t<tr>\r\n\t\t<td colspan=\"2\"><p class=\"section\">Summary for Account #");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 1035;
            __PageInspectorParameters[3] = 25;
            __PageInspectorParameters[4] = false;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Writes g_AccountID exactly as the head control holds it, while GetSummary above
            // received it converted by ToInt.
            __w.Write(_t_head1.g_AccountID);
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 1060;
            __PageInspectorParameters[3] = 122;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            __w.Write("</p><br>\r\n\t<tr bgcolor=\"#D8D8D8\">\r\n\t\t<td class=\"StockItem\">Securities Market Value\r\n\t\t<td align=\"right\" class=\"StockItem\">");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 1182;
            __PageInspectorParameters[3] = 178;
            __PageInspectorParameters[4] = false;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Securities market value from GetSummary; the -1 and the three UseDefault arguments
            // are passed to FormatCurrency unchanged for every figure on this page.
            __w.Write(global::MigrationSupport.Utils.FormatCurrency(mv, -1, global::MigrationSupport.Utils.TriState.UseDefault, global::MigrationSupport.Utils.TriState.UseDefault, global::MigrationSupport.Utils.TriState.UseDefault));
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 1360;
            __PageInspectorParameters[3] = 101;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            __w.Write("\r\n\t<tr bgcolor=\"#D8D8D8\">\r\n\t\t<td class=\"StockItem\">Total Cash\r\n\t\t<td align=\"right\" class=\"StockItem\">");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 1461;
            __PageInspectorParameters[3] = 183;
            __PageInspectorParameters[4] = false;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Cash balance from GetSummary, formatted the same way as the market value.
            __w.Write(global::MigrationSupport.Utils.FormatCurrency(balance, -1, global::MigrationSupport.Utils.TriState.UseDefault, global::MigrationSupport.Utils.TriState.UseDefault, global::MigrationSupport.Utils.TriState.UseDefault));
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 1644;
            __PageInspectorParameters[3] = 117;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            __w.Write("\r\n\t<tr bgcolor=\"#FFFFCC\">\r\n\t\t<td class=\"StockItem\"><b>Total Account Value</b>\r\n\t\t<td align=\"right\" class=\"StockItem\">");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 1761;
            __PageInspectorParameters[3] = 204;
            __PageInspectorParameters[4] = false;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // The total is computed here, not fetched: mv and balance are each converted with
            // ToDec and then added. For example, a market value of 1000 and a balance of 250.5
            // give 1250.5, which is then formatted.
            __w.Write(global::MigrationSupport.Utils.FormatCurrency(System.SystemExtensions.ToDec(mv) + System.SystemExtensions.ToDec(balance), -1, global::MigrationSupport.Utils.TriState.UseDefault, global::MigrationSupport.Utils.TriState.UseDefault, global::MigrationSupport.Utils.TriState.UseDefault));
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 1965;
            __PageInspectorParameters[3] = 96;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Closes the table and links to Portfolio.aspx, the page handled by the second class
            // below.
            __w.Write("\r\n\t<tr>\r\n\t\t<td><br><br><a href=\"Portfolio.aspx\">View your stock portfolio.</a>\r\n</table>\r\n<br>\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            // Output of the end user control follows the table and comes before the closing body
            // and html tags.
            parameterContainer.Controls[2].RenderControl(__w);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/AccountSummary.aspx";
            __PageInspectorParameters[2] = 2170;
            __PageInspectorParameters[3] = 22;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // The closing tags are written last, after all three controls have rendered.
            __w.Write("\r\n\r\n</body>\r\n</html>\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
        }

        /// <summary>
        /// Static initializers resolve the three helpers once per type; when the tracing type is
        /// absent, all three stay null and every tracing wrapper does nothing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");
        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");
        /// <summary>
        /// Runs early in each request: it sets the string resource, builds the control tree,
        /// attaches the file dependencies and then turns on request validation, in that order.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // Points the page at the resource read once in the constructor; offset 0 is the start
            // of that resource.
            SetStringResourcePointer(__stringResource, 0);
            __BuildControlTree(this);
            // Ties this instance to the page and user-control files listed in the constructor.
            AddWrappedFileDependencies(__fileDependencies);
            // Turns on validation for the request collections, such as form fields, query string
            // and cookies, when they are read later in the request.
            Request.ValidateInput();
        }

        /// <summary>
        /// Returns a fixed constant for this page type; it differs from the one returned by the
        /// portfolio handler.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetTypeHashCode()
        {
            return -1276317083;
        }

        /// <summary>
        /// Adds nothing of its own; the base page runs the full request lifecycle.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public override void ProcessRequest(System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }

    /// <summary>
    /// Request handler for the portfolio page, built the same way as the account summary handler.
    /// Its body between the begin and end controls is a table whose rows come from ListPositions in
    /// the base class.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScope]
    public class portfolio_aspx : DemoFMSWeb_csh._Portfolio, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler
    {
        /// <summary>
        /// Shared across instances of this class only; the account summary handler keeps its own
        /// copies of these statics.
        /// </summary>
        private static bool __initialized;
        private static object __stringResource;
        private static object __fileDependencies;

        [System.Diagnostics.DebuggerNonUserCode]
        public portfolio_aspx()
        {
            // Set first so the resource and dependency lookups below resolve for the portfolio
            // page.
            AppRelativeVirtualPath = "~/Portfolio.aspx";
            // The first instance fills the statics; later ones skip this block.
            if ((__initialized == false))
            {
                __stringResource = ReadStringResource();
                // Lists the portfolio page and the same three user controls it places in its tree.
                var deps = new string[4];
                deps[0] = "~/Portfolio.aspx";
                deps[1] = "~/t_head.ascx";
                deps[2] = "~/t_begin.ascx";
                deps[3] = "~/t_end.ascx";
                __fileDependencies = GetWrappedFileDependencies(deps);
                __initialized = true;
            }
            // Same very long timeout in seconds as the summary page.
            Server.ScriptTimeout = 30000000;
        }

        /// <summary>
        /// Typed view of the request profile; the cast assumes a DefaultProfile.
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile
        {
            get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
        }

        protected global::System.Web.HttpApplication ApplicationInstance
        {
            get { return Context.ApplicationInstance; }
        }

        /// <summary>
        /// Creates the head control and keeps it in _t_head1; it becomes child index 0.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private t_head_ascx __BuildControl_t_head1()
        {
            var __ctrl = new t_head_ascx();
            _t_head1 = __ctrl;
            __ctrl.InitializeAsUserControl(Page);
            __ctrl.ID = "_t_head1";
            object[] __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __ctrl;
            __PageInspectorParameters[2] = 607;
            __PageInspectorParameters[3] = 44;
            __PageInspectorParameters[4] = false;
            __PageInspector_SetTraceData(__PageInspectorParameters);
            return __ctrl;
        }

        /// <summary>
        /// Same lookup as in the summary handler: it returns the named static method, or null if
        /// the tracing type or the method cannot be found.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
        {
            Type type = Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((type != null))
            {
                return type.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// Does nothing unless SetTraceData was resolved.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters)
        {
            if ((__PageInspector_SetTraceDataMethod != null))
            {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Opens a traced output span, paired with EndRenderTracing further down.
        /// </summary>
        private void __PageInspector_BeginRenderTracing(object[] parameters)
        {
            if ((__PageInspector_BeginRenderTracingMethod != null))
            {
                __PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Closes the most recent traced span for the writer.
        /// </summary>
        private void __PageInspector_EndRenderTracing(object[] parameters)
        {
            if ((__PageInspector_EndRenderTracingMethod != null))
            {
                __PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Creates the begin control, stores it in _t_begin1 and makes it child index 1.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private t_begin_ascx __BuildControl_t_begin1()
        {
            var __ctrl = new t_begin_ascx();
            _t_begin1 = __ctrl;
            __ctrl.InitializeAsUserControl(Page);
            __ctrl.ID = "_t_begin1";
            object[] __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __ctrl;
            __PageInspectorParameters[2] = 770;
            __PageInspectorParameters[3] = 46;
            __PageInspectorParameters[4] = false;
            __PageInspector_SetTraceData(__PageInspectorParameters);
            return __ctrl;
        }

        /// <summary>
        /// Creates the end control, stores it in _t_end1 and makes it child index 2.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private t_end_ascx __BuildControl_t_end1()
        {
            var __ctrl = new t_end_ascx();
            _t_end1 = __ctrl;
            __ctrl.InitializeAsUserControl(Page);
            __ctrl.ID = "_t_end1";
            object[] __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __ctrl;
            __PageInspectorParameters[2] = 967;
            __PageInspectorParameters[3] = 42;
            __PageInspectorParameters[4] = false;
            __PageInspector_SetTraceData(__PageInspectorParameters);
            return __ctrl;
        }

        /// <summary>
        /// Adds head, begin and end in this order, so the indices 0, 1 and 2 used by the render
        /// delegate match. It then replaces default rendering with the delegate.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private void __BuildControlTree(portfolio_aspx __ctrl)
        {
            // Sets the culture before the user controls are created.
            InitializeCulture();
            var t_head1 = __BuildControl_t_head1();
            System.Web.UI.IParserAccessor __parser = (System.Web.UI.IParserAccessor)(__ctrl);
            __parser.AddParsedSubObject(t_head1);
            var t_begin1 = __BuildControl_t_begin1();
            __parser.AddParsedSubObject(t_begin1);
            var t_end1 = __BuildControl_t_end1();
            __parser.AddParsedSubObject(t_end1);
            // After this call the page's output comes only from __Render__control1.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(__Render__control1));
        }

        /// <summary>
        /// Writes the portfolio page: the head control inside head, the begin control at the top of
        /// body, the table, and then the end control.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {
            object[] __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/Portfolio.aspx";
            __PageInspectorParameters[2] = 464;
            __PageInspectorParameters[3] = 54;
            __PageInspectorParameters[4] = false;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Buffering is turned on at the start of rendering, as on the summary page.
            global::System.Web.HttpContext.Current.Response.Buffer = true;
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/Portfolio.aspx";
            __PageInspectorParameters[2] = 518;
            __PageInspectorParameters[3] = 20;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            __w.Write("\r\n\r\n<html>\r\n<head>\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            // Index 0 is the head control added first in __BuildControlTree.
            parameterContainer.Controls[0].RenderControl(__w);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/Portfolio.aspx";
            __PageInspectorParameters[2] = 651;
            __PageInspectorParameters[3] = 48;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            __w.Write("\r\n\r\n\t<title>Portfolio</title>\r\n</head>\r\n<body>\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            // Index 1 is the begin control; it renders ahead of the table opened next.
            parameterContainer.Controls[1].RenderControl(__w);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/Portfolio.aspx";
            __PageInspectorParameters[2] = 816;
            __PageInspectorParameters[3] = 45;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Opens the table whose rows come from ListPositions; the matching close tag is
            // written after that call.
            __w.Write("\r\n\r\n<table cellpadding=\"0\" cellspacing=\"0\">\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/Portfolio.aspx";
            __PageInspectorParameters[2] = 861;
            __PageInspectorParameters[3] = 27;
            __PageInspectorParameters[4] = false;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Takes no writer argument, so whatever rows it emits do not go through __w. They land
            // between the table tags only if they reach the same response output in order.
            ListPositions();
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/Portfolio.aspx";
            __PageInspectorParameters[2] = 888;
            __PageInspectorParameters[3] = 12;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // Closes the table opened before ListPositions.
            __w.Write("\r\n</table>\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
            // Index 2 is the end control, rendered after the table.
            parameterContainer.Controls[2].RenderControl(__w);
            __PageInspectorParameters = new object[5];
            __PageInspectorParameters[0] = __w;
            __PageInspectorParameters[1] = "/DemoFMSWeb_csh/Portfolio.aspx";
            __PageInspectorParameters[2] = 1009;
            __PageInspectorParameters[3] = 22;
            __PageInspectorParameters[4] = true;
            __PageInspector_BeginRenderTracing(__PageInspectorParameters);
            // The closing tags finish the document after the end control.
            __w.Write("\r\n\r\n</body>\r\n</html>\r\n");
            __PageInspectorParameters = new object[1];
            __PageInspectorParameters[0] = __w;
            __PageInspector_EndRenderTracing(__PageInspectorParameters);
        }

        /// <summary>
        /// Resolved once per type; null values here make every tracing call in this class do
        /// nothing.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");
        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");
        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");
        /// <summary>
        /// Same order as the summary page: string resource, control tree, file dependencies, then
        /// request validation.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            SetStringResourcePointer(__stringResource, 0);
            __BuildControlTree(this);
            AddWrappedFileDependencies(__fileDependencies);
            // Validation applies to request collections read after this point.
            Request.ValidateInput();
        }

        /// <summary>
        /// Fixed constant for the portfolio page type, distinct from the summary page's value.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetTypeHashCode()
        {
            return -650382338;
        }

        /// <summary>
        /// Hands the request straight to the base page's lifecycle.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public override void ProcessRequest(System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}
