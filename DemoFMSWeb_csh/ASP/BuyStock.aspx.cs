/*
 * Serves the stock-purchase page. The constructor loads the string resource and file dependency
 * list once per type. FrameworkInitialize then builds a tree of three user controls and replaces
 * normal child rendering with one render delegate. That delegate writes the markup around the
 * controls in document order. It calls the inherited ProcessPage after setting MainPrompt, so
 * whatever MainPrompt, Ticker and Shares hold afterwards is what appears in the form. Each chunk
 * of output is wrapped in page-inspector tracing calls, which do nothing when the tracing helper
 * type cannot be found.
 */
#pragma warning disable 1591

namespace ASP {
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class buystock_aspx : global::DemoFMSWeb_csh._BuyStock, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        /// <summary>
        /// Becomes true after the first instance reads the string resource and dependency list, so
        /// later instances reuse those static values instead of reading them again.
        /// </summary>
        private static bool @__initialized;
        
        #pragma warning disable 414
        /// <summary>
        /// Shared by all instances; FrameworkInitialize passes it to SetStringResourcePointer, and
        /// the larger static markup blocks are later written from it by WriteUTF8ResourceString.
        /// </summary>
        private static object @__stringResource;
        #pragma warning restore 414
        
        #pragma warning disable 414
        /// <summary>
        /// Covers the page file and its three user control files; FrameworkInitialize adds this
        /// list to every instance.
        /// </summary>
        private static object @__fileDependencies;
        #pragma warning restore 414
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public buystock_aspx() {
            // Set on every instance, unlike the static setup below, which runs only for the first
            // one.
            this.AppRelativeVirtualPath = "~/BuyStock.aspx";
            if ((global::ASP.buystock_aspx.@__initialized == false)) {
                global::ASP.buystock_aspx.@__stringResource = this.ReadStringResource();
                global::ASP.buystock_aspx.@__fileDependencies = this.GetWrappedFileDependencies(new string[] {
                        "~/BuyStock.aspx",
                        "~/t_head.ascx",
                        "~/t_begin.ascx",
                        "~/t_end.ascx"});
                global::ASP.buystock_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds, so 30000000 lets a request run for about 347 days
            // (30000000 / 86400) before the server ends it.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// The explicit cast throws InvalidCastException if the context profile is some other
        /// profile type.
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
        /// Stores the new head control in the inherited _t_head1 field and gives it a fixed ID
        /// before it is added to the tree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_head_ascx @__BuildControl_t_head1() {
            global::ASP.t_head_ascx @__ctrl;
            @__ctrl = new global::ASP.t_head_ascx();
_t_head1 = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_head1";
            __PageInspector_SetTraceData(@__ctrl,null,606,44,false);
            return @__ctrl;
        }

                /// <summary>
                /// Passes throwOnError false, so a missing tracing assembly yields null instead of
                /// an exception. GetMethod likewise returns null for an unknown helper name.
                /// </summary>
                private static global::System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName)
                {
                    global::System.Type traceHelpers =
                        global::System.Type.GetType(
                            "Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=16.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false,
                            false);
                    return traceHelpers == null ? null : traceHelpers.GetMethod(helperName);
                }

                /// <summary>
                /// Resolved once by the static initializer; a null result turns the wrapper below
                /// into a no-op.
                /// </summary>
                private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod
                    = __PageInspector_LoadHelper("SetTraceData");

                /// <summary>
                /// Passes its arguments straight to the static helper, with null as the target
                /// because the helper is static.
                /// </summary>
                private void __PageInspector_SetTraceData(params object[] parameters)
                {
                    if (__PageInspector_SetTraceDataMethod != null)
                    {
                        __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
                    }
                }
            
        private static System.Reflection.MethodInfo __PageInspector_BeginRenderTracingMethod
                    = __PageInspector_LoadHelper("BeginRenderTracing");

                private void __PageInspector_BeginRenderTracing(params object[] parameters)
                {
                    if (__PageInspector_BeginRenderTracingMethod != null)
                    {
                        __PageInspector_BeginRenderTracingMethod.Invoke(null, parameters);
                    }
                }
            
        private static System.Reflection.MethodInfo __PageInspector_EndRenderTracingMethod
                    = __PageInspector_LoadHelper("EndRenderTracing");

                private void __PageInspector_EndRenderTracing(params object[] parameters)
                {
                    if (__PageInspector_EndRenderTracingMethod != null)
                    {
                        __PageInspector_EndRenderTracingMethod.Invoke(null, parameters);
                    }
                }
            
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_ascx @__BuildControl_t_begin1() {
            global::ASP.t_begin_ascx @__ctrl;
            @__ctrl = new global::ASP.t_begin_ascx();
_t_begin1 = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_begin1";
            __PageInspector_SetTraceData(@__ctrl,null,1233,46,false);
            return @__ctrl;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_end_ascx @__BuildControl_t_end1() {
            global::ASP.t_end_ascx @__ctrl;
            @__ctrl = new global::ASP.t_end_ascx();
_t_end1 = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_end1";
            __PageInspector_SetTraceData(@__ctrl,null,2109,42,false);
            return @__ctrl;
        }
        
        /// <summary>
        /// Adds children in a fixed order: head at index 0, begin at 1, end at 2.
        /// __Render__control1 reaches them by those indices, so inserting or reordering children
        /// here changes what renders where.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.buystock_aspx @__ctrl) {
            this.InitializeCulture();
            global::ASP.t_head_ascx @__ctrl1 = this.@__BuildControl_t_head1();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::ASP.t_begin_ascx @__ctrl2 = this.@__BuildControl_t_begin1();
            @__parser.AddParsedSubObject(@__ctrl2);
            global::ASP.t_end_ascx @__ctrl3 = this.@__BuildControl_t_end1();
            @__parser.AddParsedSubObject(@__ctrl3);
            // From here on the page's children render only where __Render__control1 calls
            // RenderControl on them.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",461,54,false);
            // Turned on before any markup is written, so the whole page is held in the response
            // buffer rather than sent piece by piece.
            System.Web.HttpContext.Current.Response.Buffer = true;
            __PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",515,22,true);
 @__w.Write("\r\n\r\n\r\n<html>\r\n<head>\r\n");
__PageInspector_EndRenderTracing(@__w);
              parameterContainer.Controls[0].RenderControl(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",650,25,true);
 @__w.Write("\r\n\r\n\t<title>Buy</title>\r\n");
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",675,91,false);
// The default prompt is assigned just before ProcessPage runs. ProcessPage therefore runs
// mid-render, after the head markup is already in the writer, and any prompt it sets replaces this
// text.
MainPrompt = "Enter the ticker symbol and number of shares to purchase at market price.";
            this.ProcessPage();
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",766,396,true);
            // Writes a block of static markup taken from the shared string resource rather than
            // from an inline literal.
            this.WriteUTF8ResourceString(@__w, 1927, 396, true);
__PageInspector_EndRenderTracing(@__w);
             parameterContainer.Controls[1].RenderControl(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",1279,39,true);
 @__w.Write("\r\n\r\n\t<p class=\"section\">Buy a stock</p>");
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",1318,15,false);
  // MainPrompt is written as is, while Ticker and Shares below pass through HtmlEncode.
  @__w.Write(MainPrompt);  
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",1333,276,true);
            this.WriteUTF8ResourceString(@__w, 2323, 276, true);
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",1609,11,false);
            // HtmlEncode escapes double quotes, so the ticker value stays inside the value
            // attribute opened by the preceding markup. A null value writes nothing.
            @__w.Write(System.Web.HttpContext.Current.Server.HtmlEncode(System.Convert.ToString(Ticker)));
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",1620,96,true);
 // Closes the ticker attribute and opens the shares input; maxlength only limits what the browser
 // lets the user type.
 @__w.Write("\">\r\n\t<tr>\r\n\t\t<td>Shares\r\n\t\t<td><input id=\"Shares\" name=\"Shares\" maxlength=\"10\" size=\"10\" value=\"");
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",1716,11,false);
            @__w.Write(System.Web.HttpContext.Current.Server.HtmlEncode(System.Convert.ToString(Shares)));
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",1727,315,true);
            this.WriteUTF8ResourceString(@__w, 2599, 315, true);
__PageInspector_EndRenderTracing(@__w);
              // Index 2 is the end control added last in __BuildControlTree.
              parameterContainer.Controls[2].RenderControl(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/BuyStock.aspx",2151,22,true);
 @__w.Write("\r\n\r\n</body>\r\n</html>\r\n");
__PageInspector_EndRenderTracing(@__w);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Must come before rendering, because every WriteUTF8ResourceString call reads from
            // this resource.
            this.SetStringResourcePointer(global::ASP.buystock_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            // Registers the page and user control files as file dependencies of this response.
            this.AddWrappedFileDependencies(global::ASP.buystock_aspx.@__fileDependencies);
            // Request collections are only marked for validation here; a later read of a form or
            // query value that looks like markup throws at that point.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 651332611;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            // Only forwards to the base handler, where the page lifecycle and the render delegate
            // run.
            base.ProcessRequest(context);
        }
    }
}

#pragma warning restore 1591
