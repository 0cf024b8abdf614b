/*
 * Defines three ASP.NET Web Forms classes in the ASP namespace: a version-info page, a cart header
 * user control and a template page, each derived from a base class in DemoFMSWeb_csh. In
 * FrameworkInitialize, each class builds its child user controls, adds them as parsed children and
 * installs a render delegate. That delegate writes fixed HTML in order, renders the children by
 * index and calls base-class members for dynamic parts. Both pages add head, begin and end
 * controls in that order and render them as Controls[0], [1] and [2], so the build order and the
 * render indices must stay in step. Each write is bracketed by tracing calls made through
 * MethodInfo fields looked up once per class by reflection; those calls do nothing when the helper
 * type can't be found.
 */
namespace ASP {
    
    
    /// <summary>
    /// Request handler for the version page; it requires session state through
    /// IRequiresSessionState. It writes version numbers, computer names and the account ID obtained
    /// from base-class members, between the head, begin and end user controls.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class _version_aspx : global::DemoFMSWeb_csh.__version, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set once the first constructor has filled __fileDependencies; later instances reuse the
        /// cached value instead of rebuilding it.
        /// </summary>
        private static bool __initialized;
        
        /// <summary>
        /// Wrapped dependency list shared by every instance of this page, built in the constructor
        /// and attached to each instance in FrameworkInitialize.
        /// </summary>
        private static object __fileDependencies;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public _version_aspx() {
            this.AppRelativeVirtualPath = "~/_version.aspx";
            if ((global::ASP._version_aspx.__initialized == false)) {
                // The four paths are the page itself and the three user controls it embeds; adding
                // or removing an embedded control means changing this array size and its entries
                // together.
                string[] fileDependencies = new string[4];
                fileDependencies[0] = "~/_version.aspx";
                fileDependencies[1] = "~/t_head.ascx";
                fileDependencies[2] = "~/t_begin.ascx";
                fileDependencies[3] = "~/t_end.ascx";
                // GetWrappedFileDependencies converts the virtual paths into the form that
                // AddWrappedFileDependencies later takes, so the two calls must receive matching
                // data.
                global::ASP._version_aspx.__fileDependencies = this.GetWrappedFileDependencies(fileDependencies);
                global::ASP._version_aspx.__initialized = true;
            }
            // ScriptTimeout is in seconds, so 30000000 is about 347 days; it is set on every
            // construction, not only the first.
            this.Server.ScriptTimeout = 30000000;
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if the context's profile is not a
        /// DefaultProfile, so this property only works with that profile type.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        protected global::System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// Creates the header control, stores it in _t_head1 so the render method can call rwbr on
        /// it later, attaches it to this page and gives it the fixed ID _t_head1 before reporting
        /// it to the tracing helper.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_head_ascx __BuildControl_t_head1() {
            global::ASP.t_head_ascx control;
            control = new global::ASP.t_head_ascx();
            this._t_head1 = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "_t_head1";
            // Five-element argument array for the helper; element 1 stays null here, while the
            // render-time calls put the page path there.
            global::System.Object[] traceData = new object[5];
            traceData[0] = control;
            traceData[2] = 602;
            traceData[3] = 44;
            traceData[4] = false;
            __PageInspector_SetTraceData(traceData);
            return control;
        }
        
        /// <summary>
        /// Resolves the tracing helper type by assembly-qualified name with throwOnError false, so
        /// a missing assembly yields null instead of an exception. It then returns the named public
        /// method, or null if the type or method is absent, and null turns the matching wrapper
        /// below into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type type = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// Invokes the cached static helper with a null target because the method is static; when
        /// the lookup failed, the call is skipped and rendering continues unaffected.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Opens a trace span for the writer in element 0; render code must pair every call here
        /// with one EndRenderTracing call.
        /// </summary>
        private void __PageInspector_BeginRenderTracing(object[] parameters) {
            if ((__PageInspector_BeginRenderTracingMethod != null)) {
                __PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Closes the span opened by the last BeginRenderTracing call; it takes a one-element array
        /// holding only the writer.
        /// </summary>
        private void __PageInspector_EndRenderTracing(object[] parameters) {
            if ((__PageInspector_EndRenderTracingMethod != null)) {
                __PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
            }
        }

        /// <summary>
        /// Same build pattern as the header control, stored in _t_begin1 with ID _t_begin1; it
        /// becomes the second child of the page.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_ascx __BuildControl_t_begin1() {
            global::ASP.t_begin_ascx control;
            control = new global::ASP.t_begin_ascx();
            this._t_begin1 = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "_t_begin1";
            global::System.Object[] traceData = new object[5];
            traceData[0] = control;
            traceData[2] = 773;
            traceData[3] = 46;
            traceData[4] = false;
            __PageInspector_SetTraceData(traceData);
            return control;
        }
        
        /// <summary>
        /// Builds the end control into _t_end1 with ID _t_end1; it becomes the third child and is
        /// rendered after the account section.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_end_ascx __BuildControl_t_end1() {
            global::ASP.t_end_ascx control;
            control = new global::ASP.t_end_ascx();
            this._t_end1 = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "_t_end1";
            global::System.Object[] traceData = new object[5];
            traceData[0] = control;
            traceData[2] = 2100;
            traceData[3] = 42;
            traceData[4] = false;
            __PageInspector_SetTraceData(traceData);
            return control;
        }
        
        /// <summary>
        /// Called from FrameworkInitialize. Culture is initialized before any child exists, then
        /// head, begin and end are added in that order, so they land at Controls[0], [1] and [2].
        /// __Render__control1 renders children by those indices, so inserting or reordering
        /// children here changes which control appears in each place.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP._version_aspx __ctrl) {
            this.InitializeCulture();
            global::ASP.t_head_ascx t_head11;
            t_head11 = this.__BuildControl_t_head1();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(t_head11);
            global::ASP.t_begin_ascx t_begin12;
            t_begin12 = this.__BuildControl_t_begin1();
            __parser.AddParsedSubObject(t_begin12);
            global::ASP.t_end_ascx t_end13;
            t_end13 = this.__BuildControl_t_end1();
            __parser.AddParsedSubObject(t_end13);
            // Replaces default child rendering with __Render__control1, which writes the literal
            // markup itself and renders each child where it belongs.
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        /// <summary>
        /// Writes the whole page in one pass: buffering on, html and head around the header
        /// control, title and body, the begin control, an abort check, the version, computer-name
        /// and account sections, the end control and closing tags. Each BeginRenderTracing call is
        /// paired with one EndRenderTracing call. The fifth trace element is true around literal
        /// writes and false around code statements.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            object[] traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 461;
            traceData[3] = 54;
            traceData[4] = false;
            __PageInspector_BeginRenderTracing(traceData);
            // Buffering is switched on before any markup is written by this method.
            System.Web.HttpContext.Current.Response.Buffer = true;
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 515;
            traceData[3] = 18;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n<html>\r\n<head>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            // Index 0 is the header control, the first child added in __BuildControlTree.
            parameterContainer.Controls[0].RenderControl(__w);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 646;
            traceData[3] = 56;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n\r\n\t<title>Show Version Info</title>\r\n</head>\r\n<body>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            // Index 1 is the begin control, rendered right after the opening body tag.
            parameterContainer.Controls[1].RenderControl(__w);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 819;
            traceData[3] = 6;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n\r\n\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 825;
            traceData[3] = 368;
            traceData[4] = false;
            __PageInspector_BeginRenderTracing(traceData);
            // A nonzero Number on the shared GlobalException instance means an error was recorded.
            // The page then writes two abort paragraphs, the second carrying Description, straight
            // to the Response. Response.End stops the request, so the bus calls and the end
            // control below are not reached.
            if ((MigrationSupport.GlobalException.Instance.Number != 0)) {
                System.Web.HttpContext.Current.Response.Write("<p class=abort>Unable to instantiate FMStocks middle-tier objects.</p>");
                System.Web.HttpContext.Current.Response.Write("<p class=abort>" + MigrationSupport.GlobalException.Instance.Description + "</p>");
                System.Web.HttpContext.Current.Response.End();
            }
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 1193;
            traceData[3] = 213;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n<h2>FMStocks Version 2000 SP2 (February 21, 2001)</h2>\r\n<h2>Connection String</h2>\r\n<p>\r\nTo see your database connection string, rename the file _version.txt to _version.aspx\r\n</p>\r\n<h2>File Versions</h2>\r\n<p>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 1406;
            traceData[3] = 169;
            traceData[4] = false;
            __PageInspector_BeginRenderTracing(traceData);
            // str is reused as scratch for each value in turn; each value is labelled by pair and
            // written through rwbr on the header control built earlier, so _t_head1 must exist
            // before rendering.
            this.str = this.bus.DALVersion();
            this._t_head1.rwbr(this.pair("FMStocks_DB Version=", this.str));
            this.str = this.bus.AppVersion();
            this._t_head1.rwbr(this.pair("FMStocks_Bus Version=", this.str));
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 1575;
            traceData[3] = 32;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n</p>\r\n<h2>Computer name</h2>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 1607;
            traceData[3] = 191;
            traceData[4] = false;
            __PageInspector_BeginRenderTracing(traceData);
            // The data-layer name is fetched and written before the business-layer name, so the
            // output lines follow this call order.
            this.str = this.bus.DALComputerName();
            this._t_head1.rwbr(this.pair("Executing DAL components on=", this.str));
            this.str = this.bus.ComputerName();
            this._t_head1.rwbr(this.pair("Executing BLL components on=", this.str));
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 1798;
            traceData[3] = 28;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n<p>\r\n<h2>Account ID</h2>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 1826;
            traceData[3] = 193;
            traceData[4] = false;
            __PageInspector_BeginRenderTracing(traceData);
            // An account ID whose ToInt result is 0 prints the not-logged-in notice. Any other
            // value prints AccountID= joined by pair with the raw g_AccountID, not with the
            // converted number.
            if ((global::System.SystemExtensions.ToInt(this._t_head1.g_AccountID) == 0)) {
                this._t_head1.rwbr("You are not logged in.");
            }
            else {
                this._t_head1.rwbr(this.pair("AccountID=", this._t_head1.g_AccountID));
            }
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 2019;
            traceData[3] = 14;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n</p>\r\n<br>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            // Index 2 is the end control, rendered after the account section and before the
            // closing body and html tags.
            parameterContainer.Controls[2].RenderControl(__w);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/_version.aspx";
            traceData[2] = 2142;
            traceData[3] = 22;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n\r\n</body>\r\n</html>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
        }
        /// <summary>
        /// Static initializers run once per class before first use; each resolves one helper by
        /// name and may hold null, which the wrappers above check before every call.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");

        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP._version_aspx.__fileDependencies);
            // ValidateInput makes later reads of the request collections go through ASP.NET
            // request validation for this request.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 1100320859;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
namespace ASP {
    
    
    /// <summary>
    /// User control that renders the begin control and then a one-row table. The table holds
    /// navigation links chosen from the URL server variable and a right-aligned cell filled by
    /// ShowShoppingCart from the base class. Unlike the pages, it sets no file dependencies,
    /// timeout, culture or request validation.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class t_begin_cart_ascx : global::DemoFMSWeb_csh._t_begin_cart {
        
        /// <summary>
        /// Guards the one-time read of the string resource into __stringResource.
        /// </summary>
        private static bool __initialized;
        
        /// <summary>
        /// String resource shared by every instance, read by the first constructor and installed
        /// into each instance by FrameworkInitialize.
        /// </summary>
        private static object __stringResource;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public t_begin_cart_ascx() {
            this.AppRelativeVirtualPath = "~/t_begin_cart.ascx";
            if ((global::ASP.t_begin_cart_ascx.__initialized == false)) {
                global::ASP.t_begin_cart_ascx.__stringResource = this.ReadStringResource();
                global::ASP.t_begin_cart_ascx.__initialized = true;
            }
        }

        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        protected global::System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// Same pattern as the pages' begin control, but stored in this control's own _t_begin1 and
        /// attached to the page hosting this control.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_ascx __BuildControl_t_begin1() {
            global::ASP.t_begin_ascx control;
            control = new global::ASP.t_begin_ascx();
            this._t_begin1 = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "_t_begin1";
            global::System.Object[] traceData = new object[5];
            traceData[0] = control;
            traceData[2] = 325;
            traceData[3] = 46;
            traceData[4] = false;
            __PageInspector_SetTraceData(traceData);
            return control;
        }

        /// <summary>
        /// Same helper lookup as the pages use; each class resolves and caches its own MethodInfo
        /// fields.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type type = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            return null;
        }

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
        /// Only one child is added, so it is Controls[0] when __Render__control1 runs.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.t_begin_cart_ascx __ctrl) {
            global::ASP.t_begin_ascx t_begin11;
            t_begin11 = this.__BuildControl_t_begin1();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(t_begin11);
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }

        /// <summary>
        /// Renders the begin control before the table. If Right of the URL with 10 equals
        /// store.aspx, neither link is written. If it differs but Right with 11 equals browse.aspx,
        /// only Back to store is written. If both differ, Back to store is followed by the all
        /// products link.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            parameterContainer.Controls[0].RenderControl(__w);
            object[] traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/t_begin_cart.ascx";
            traceData[2] = 371;
            traceData[3] = 45;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n\r\n\r\n<table border=\"0\" width=\"100%\">\r\n<tr>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/t_begin_cart.ascx";
            traceData[2] = 416;
            traceData[3] = 100;
            traceData[4] = false;
            __PageInspector_BeginRenderTracing(traceData);
            // The counts 10 and 11 equal the lengths of store.aspx and browse.aspx, the strings
            // each result is compared with.
            if ((global::System.SystemExtensions.Right(global::System.Web.HttpContext.Current.Request.ServerVariables["URL"], 10) != "store.aspx")) {
                // Each branch closes the open span and opens new ones, so every path leaves
                // exactly one span open; the EndRenderTracing call after both if blocks closes
                // that span.
                traceData = new object[1];
                traceData[0] = __w;
                __PageInspector_EndRenderTracing(traceData);
                traceData = new object[5];
                traceData[0] = __w;
                traceData[1] = "/DemoFMSWeb_csh/t_begin_cart.ascx";
                traceData[2] = 516;
                traceData[3] = 54;
                traceData[4] = true;
                __PageInspector_BeginRenderTracing(traceData);
                __w.Write("\r\n   \t\t<td><a href=\"store.aspx\">Back to store</a>\r\n   ");
                traceData = new object[1];
                traceData[0] = __w;
                __PageInspector_EndRenderTracing(traceData);
                traceData = new object[5];
                traceData[0] = __w;
                traceData[1] = "/DemoFMSWeb_csh/t_begin_cart.ascx";
                traceData[2] = 570;
                traceData[3] = 111;
                traceData[4] = false;
                __PageInspector_BeginRenderTracing(traceData);
                // Nested, so the all products link is only considered when the Back to store link
                // has just been written.
                if ((global::System.SystemExtensions.Right(global::System.Web.HttpContext.Current.Request.ServerVariables["URL"], 11) != "browse.aspx")) {
                    traceData = new object[1];
                    traceData[0] = __w;
                    __PageInspector_EndRenderTracing(traceData);
                    traceData = new object[5];
                    traceData[0] = __w;
                    traceData[1] = "/DemoFMSWeb_csh/t_begin_cart.ascx";
                    traceData[2] = 681;
                    traceData[3] = 60;
                    traceData[4] = true;
                    __PageInspector_BeginRenderTracing(traceData);
                    __w.Write("\r\n      \t\t\t-- <a href=\"browse.aspx\">all products</a>\r\n      ");
                    traceData = new object[1];
                    traceData[0] = __w;
                    __PageInspector_EndRenderTracing(traceData);
                    traceData = new object[5];
                    traceData[0] = __w;
                    traceData[1] = "/DemoFMSWeb_csh/t_begin_cart.ascx";
                    traceData[2] = 741;
                    traceData[3] = 21;
                    traceData[4] = false;
                    __PageInspector_BeginRenderTracing(traceData);
                }
            }
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/t_begin_cart.ascx";
            traceData[2] = 762;
            traceData[3] = 23;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n\t<td align=\"RIGHT\">\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/t_begin_cart.ascx";
            traceData[2] = 785;
            traceData[3] = 30;
            traceData[4] = false;
            __PageInspector_BeginRenderTracing(traceData);
            // ShowShoppingCart is called while the right-aligned cell is open, between the literal
            // that opens the cell and the one that closes the table.
            this.ShowShoppingCart();
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/t_begin_cart.ascx";
            traceData[2] = 815;
            traceData[3] = 35;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n\t<td width=\"30\">&nbsp\r\n</table>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
        }
        /// <summary>
        /// Cached per class once, like the pages' helpers; null when the tracing helper is
        /// unavailable.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");

        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.t_begin_cart_ascx.__stringResource, 0);
            this.__BuildControlTree(this);
        }
    }
}
namespace ASP {
    
    
    /// <summary>
    /// Template page with the same head, begin and end layout and the same render indices as the
    /// version page. Its body between the begin and end controls is only fixed text. It caches a
    /// string resource alongside its file dependencies.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class template_aspx : global::DemoFMSWeb_csh._template, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Guards the one-time read of the string resource and the one-time build of the dependency
        /// list.
        /// </summary>
        private static bool __initialized;
        
        /// <summary>
        /// String resource read once and installed into each instance by FrameworkInitialize.
        /// </summary>
        private static object __stringResource;
        
        /// <summary>
        /// Wrapped dependency list for the template and its three user controls, attached to every
        /// instance.
        /// </summary>
        private static object __fileDependencies;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public template_aspx() {
            this.AppRelativeVirtualPath = "~/template.aspx";
            // The first construction reads the string resource and wraps the four dependency
            // paths; later constructions skip both and reuse the statics.
            if ((global::ASP.template_aspx.__initialized == false)) {
                global::ASP.template_aspx.__stringResource = this.ReadStringResource();
                string[] fileDependencies = new string[4];
                fileDependencies[0] = "~/template.aspx";
                fileDependencies[1] = "~/t_head.ascx";
                fileDependencies[2] = "~/t_begin.ascx";
                fileDependencies[3] = "~/t_end.ascx";
                global::ASP.template_aspx.__fileDependencies = this.GetWrappedFileDependencies(fileDependencies);
                global::ASP.template_aspx.__initialized = true;
            }
            // Same value as the version page: 30000000 seconds, set on every construction.
            this.Server.ScriptTimeout = 30000000;
        }

        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }

        protected global::System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// Header control stored in _t_head1 and added first, so it is rendered as Controls[0].
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_head_ascx __BuildControl_t_head1() {
            global::ASP.t_head_ascx control;
            control = new global::ASP.t_head_ascx();
            this._t_head1 = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "_t_head1";
            global::System.Object[] traceData = new object[5];
            traceData[0] = control;
            traceData[2] = 602;
            traceData[3] = 44;
            traceData[4] = false;
            __PageInspector_SetTraceData(traceData);
            return control;
        }
        
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type type = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false, false);
            if ((type != null)) {
                return type.GetMethod(helperName);
            }
            return null;
        }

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
        /// Begin control stored in _t_begin1, added second and rendered as Controls[1] after the
        /// opening body tag.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_ascx __BuildControl_t_begin1() {
            global::ASP.t_begin_ascx control;
            control = new global::ASP.t_begin_ascx();
            this._t_begin1 = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "_t_begin1";
            global::System.Object[] traceData = new object[5];
            traceData[0] = control;
            traceData[2] = 810;
            traceData[3] = 46;
            traceData[4] = false;
            __PageInspector_SetTraceData(traceData);
            return control;
        }
        
        /// <summary>
        /// End control stored in _t_end1, added third and rendered as Controls[2] before the
        /// closing tags.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_end_ascx __BuildControl_t_end1() {
            global::ASP.t_end_ascx control;
            control = new global::ASP.t_end_ascx();
            this._t_end1 = control;
            control.InitializeAsUserControl(this.Page);
            control.ID = "_t_end1";
            global::System.Object[] traceData = new object[5];
            traceData[0] = control;
            traceData[2] = 940;
            traceData[3] = 42;
            traceData[4] = false;
            __PageInspector_SetTraceData(traceData);
            return control;
        }
        
        /// <summary>
        /// Culture is initialized, then children are added in the fixed order head, begin, end that
        /// the render indices rely on.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void __BuildControlTree(global::ASP.template_aspx __ctrl) {
            this.InitializeCulture();
            global::ASP.t_head_ascx t_head11;
            t_head11 = this.__BuildControl_t_head1();
            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(t_head11);
            global::ASP.t_begin_ascx t_begin12;
            t_begin12 = this.__BuildControl_t_begin1();
            __parser.AddParsedSubObject(t_begin12);
            global::ASP.t_end_ascx t_end13;
            t_end13 = this.__BuildControl_t_end1();
            __parser.AddParsedSubObject(t_end13);
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }
        
        /// <summary>
        /// Same sequence as the version page without its code blocks: buffering on, head markup
        /// around Controls[0], title and body open, Controls[1], the fixed body text, Controls[2]
        /// and closing tags. Each span is closed before the next child renders.
        /// </summary>
        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            object[] traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/template.aspx";
            traceData[2] = 461;
            traceData[3] = 54;
            traceData[4] = false;
            __PageInspector_BeginRenderTracing(traceData);
            // Buffering is enabled before any literal markup is written.
            System.Web.HttpContext.Current.Response.Buffer = true;
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/template.aspx";
            traceData[2] = 515;
            traceData[3] = 18;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n<html>\r\n<head>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            parameterContainer.Controls[0].RenderControl(__w);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/template.aspx";
            traceData[2] = 646;
            traceData[3] = 93;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n\r\n\t<title>Template</title>\r\n\t<!--Put client-side JavaScript here -->\r\n\r\n\r\n</head>\r\n<body>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            parameterContainer.Controls[1].RenderControl(__w);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/template.aspx";
            traceData[2] = 856;
            traceData[3] = 17;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n\r\nHELLO WORLD\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
            parameterContainer.Controls[2].RenderControl(__w);
            traceData = new object[5];
            traceData[0] = __w;
            traceData[1] = "/DemoFMSWeb_csh/template.aspx";
            traceData[2] = 982;
            traceData[3] = 22;
            traceData[4] = true;
            __PageInspector_BeginRenderTracing(traceData);
            __w.Write("\r\n\r\n</body>\r\n</html>\r\n");
            traceData = new object[1];
            traceData[0] = __w;
            __PageInspector_EndRenderTracing(traceData);
        }
        /// <summary>
        /// Helper references for this class, resolved once and null when the tracing helper cannot
        /// be loaded.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");

        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.SetStringResourcePointer(global::ASP.template_aspx.__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.template_aspx.__fileDependencies);
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -322929386;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
