/*
 * Serves a fixed download page that tells the user how to save a spreadsheet link, and places its
 * markup around three shared user controls. The constructor records the page's virtual path. On
 * first construction only, it also stores the list of files the page depends on.
 * FrameworkInitialize then builds the control tree, registers those dependencies and turns on
 * request validation. The tree adds the head, begin and end controls in that order, and a render
 * delegate writes literal HTML between them by index. Each build and render step also reports to
 * an optional tracing helper found by reflection, and the report is skipped when that helper is
 * absent.
 */
namespace ASP {

    using System.Runtime.CompilerServices;
    using System.Web;

    /// <summary>
    /// Page handler whose IRequiresSessionState marker gives each request read-write session
    /// access; it takes its page behaviour from the base class and adds construction, control
    /// building and rendering.
    /// </summary>
    [CompilerGlobalScopeAttribute()]
    public class offlineportfolio_aspx : global::DemoFMSWeb_csh._OfflinePortfolio, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Becomes true once the first instance has filled the shared dependency list, so later
        /// instances skip rebuilding it.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Wrapped list of the page file and its three user-control files, built once and handed to
        /// every instance in FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public offlineportfolio_aspx() {
            this.AppRelativeVirtualPath = "~/OfflinePortfolio.aspx";
            // Only the first construction builds the dependency list; later instances reuse the
            // stored object.
            if ((global::ASP.offlineportfolio_aspx.@__initialized == false)) {
                global::ASP.offlineportfolio_aspx.@__fileDependencies = this.GetWrappedFileDependencies(new string[] {
                        "~/OfflinePortfolio.aspx",
                        "~/t_head.ascx",
                        "~/t_begin.ascx",
                        "~/t_end.ascx"});
                global::ASP.offlineportfolio_aspx.@__initialized = true;
            }
            // ScriptTimeout is measured in seconds, so 30,000,000 allows about 347 days
            // (30,000,000 / 86,400) before the request is cut off.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Casts the context's profile to DefaultProfile; a profile of any other type makes this
        /// getter throw InvalidCastException.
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
        /// Creates the head control and stores it in the inherited _t_head1 field so page code can
        /// reach it. It then attaches the control to this page and gives it a fixed ID before the
        /// tree builder adds it as a child.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_head_ascx @__BuildControl_t_head1() {
            global::ASP.t_head_ascx @__ctrl;
            @__ctrl = new global::ASP.t_head_ascx();
            this._t_head1 = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_head1";
            // Slot 1 stays null here; the helper receives the control in slot 0 and fixed values
            // in slots 2 to 4.
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 626;
            parameters[3] = 44;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Type.GetType returns null when the named assembly cannot be loaded, and GetMethod
        /// returns null for an unknown method name, so a null result turns tracing off for that
        /// helper.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            System.Type helperType = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            if ((helperType != null)) {
                return helperType.GetMethod(helperName);
            }
            else {
                return null;
            }
        }
        
        /// <summary>
        /// These wrappers invoke their helper with a null target, which only works for a static
        /// method, and they skip the call when the lookup found nothing.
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
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_ascx @__BuildControl_t_begin1() {
            global::ASP.t_begin_ascx @__ctrl;
            @__ctrl = new global::ASP.t_begin_ascx();
            this._t_begin1 = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_begin1";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 798;
            parameters[3] = 46;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_end_ascx @__BuildControl_t_end1() {
            global::ASP.t_end_ascx @__ctrl;
            @__ctrl = new global::ASP.t_end_ascx();
            this._t_end1 = @__ctrl;
            @__ctrl.InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_end1";
            object[] parameters = new object[5];
            parameters[0] = @__ctrl;
            parameters[2] = 1071;
            parameters[3] = 42;
            parameters[4] = false;
            __PageInspector_SetTraceData(parameters);
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds the children in the order the render delegate expects. Controls[0], [1] and [2] are
        /// read there by position, so a different order here would swap head, begin and end in the
        /// output.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.offlineportfolio_aspx @__ctrl) {
            this.InitializeCulture();
            global::ASP.t_head_ascx @__ctrl1 = this.@__BuildControl_t_head1();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::ASP.t_begin_ascx @__ctrl2 = this.@__BuildControl_t_begin1();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::ASP.t_end_ascx @__ctrl3 = this.@__BuildControl_t_end1();
            @__parser.AddParsedSubObject(@__ctrl3);
            // Replaces ordinary child rendering with the delegate below, which interleaves the
            // literal HTML with the three children.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            object[] parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = @"/DemoFMSWeb_csh/OfflinePortfolio.aspx";
            parameters[2] = 485;
            parameters[3] = 54;
            parameters[4] = false;
            __PageInspector_BeginRenderTracing(parameters);
            // Turns on response buffering while rendering, so output is held rather than sent
            // piece by piece.
            global::System.Web.HttpContext.Current.Response.Buffer = true;
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = @"/DemoFMSWeb_csh/OfflinePortfolio.aspx";
            parameters[2] = 539;
            parameters[3] = 18;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            @__w.Write(@"
<html>
<head>
");
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            // Index 0 is the head control, added first by the tree builder.
            parameterContainer.Controls[0].RenderControl(@__w);
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = @"/DemoFMSWeb_csh/OfflinePortfolio.aspx";
            parameters[2] = 670;
            parameters[3] = 57;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            @__w.Write(@"

	<title>Download Portfolio</title>
</head>
<body>
");
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            parameterContainer.Controls[1].RenderControl(@__w);
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = @"/DemoFMSWeb_csh/OfflinePortfolio.aspx";
            parameters[2] = 844;
            parameters[3] = 160;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            @__w.Write(@"

<br>Right-click <a href=""Portfolio.xls"">here</a> and select ""Save Target As...""
to save the Portfolio.xls file.<br>
<br><img src=""images/Portfolio.png"">
");
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
            // Index 2 is the end control, written after the download instructions and image and
            // before the closing tags.
            parameterContainer.Controls[2].RenderControl(@__w);
            parameters = new object[5];
            parameters[0] = @__w;
            parameters[1] = @"/DemoFMSWeb_csh/OfflinePortfolio.aspx";
            parameters[2] = 1113;
            parameters[3] = 22;
            parameters[4] = true;
            __PageInspector_BeginRenderTracing(parameters);
            @__w.Write(@"

</body>
</html>
");
            parameters = new object[1];
            parameters[0] = @__w;
            __PageInspector_EndRenderTracing(parameters);
        }
        
        /// <summary>
        /// Builds the child controls, then attaches the dependency list the constructor stored,
        /// then enables input validation.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.offlineportfolio_aspx.@__fileDependencies);
            // After this call, reading form, query-string or cookie values that look like markup
            // throws HttpRequestValidationException.
            this.Request.ValidateInput();
        }
        
        /// <summary>
        /// Fixed per-type value returned to the page framework; it does not depend on any instance
        /// state.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return -322929386;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
        
        /// <summary>
        /// Each helper is resolved once per type when these static fields are initialized; a null
        /// stays in place for as long as the type is loaded.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod = __PageInspector_LoadHelper("BeginRenderTracing");

        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod = __PageInspector_LoadHelper("EndRenderTracing");
    }
}
#pragma warning restore 1591
