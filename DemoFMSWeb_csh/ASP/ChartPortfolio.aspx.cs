/*
 * Renders the portfolio page. The constructor does the same once-per-type setup of string resource
 * and file dependencies as the other pages. FrameworkInitialize adds the head and begin controls
 * at indices 0 and 1 and hooks one render delegate. During rendering the delegate writes today's
 * date in long form. It then asks objAccount for the positions of the account whose ID the head
 * control holds, and walks the result set to EOF, emitting one stock element per row with its
 * symbol, name, quantity, last price and average price. Every field is converted to string,
 * trimmed and HTML-encoded before it is written.
 */
#pragma warning disable 1591

namespace ASP {
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class chartportfolio_aspx : global::DemoFMSWeb_csh._ChartPortfolio, System.Web.SessionState.IRequiresSessionState, System.Web.IHttpHandler {
        
        
        /// <summary>
        /// Set once the first instance has stored the string resource and dependency list; later
        /// instances skip that work.
        /// </summary>
        private static bool @__initialized;
        
        #pragma warning disable 414
        /// <summary>
        /// Handed to SetStringResourcePointer in FrameworkInitialize; the 6372- and 1495-long
        /// static blocks in rendering are read from it.
        /// </summary>
        private static object @__stringResource;
        #pragma warning restore 414
        
        
        #pragma warning disable 414
        /// <summary>
        /// Lists the page and the two user control files it uses; unlike the buy page there is no
        /// end control.
        /// </summary>
        private static object @__fileDependencies;
        #pragma warning restore 414
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public chartportfolio_aspx() {
            // Assigned per instance before the static setup, which runs only for the first
            // instance.
            this.AppRelativeVirtualPath = "~/ChartPortfolio.aspx";
            if ((global::ASP.chartportfolio_aspx.@__initialized == false)) {
                global::ASP.chartportfolio_aspx.@__stringResource = this.ReadStringResource();
                global::ASP.chartportfolio_aspx.@__fileDependencies = this.GetWrappedFileDependencies(new string[] {
                        "~/ChartPortfolio.aspx",
                        "~/t_head.ascx",
                        "~/t_begin.ascx"});
                global::ASP.chartportfolio_aspx.@__initialized = true;
            }
            // In seconds, so a request may run about 347 days (30000000 / 86400) before it is
            // stopped.
            this.Server.ScriptTimeout = 30000000;
        }
        
        /// <summary>
        /// Throws InvalidCastException if the configured profile is not a DefaultProfile.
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
        /// The head control is kept in _t_head1 because rendering later reads its g_AccountID to
        /// choose whose positions to list.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_head_ascx @__BuildControl_t_head1() {
            global::ASP.t_head_ascx @__ctrl;
            @__ctrl = new global::ASP.t_head_ascx();
_t_head1 = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_head1";
            __PageInspector_SetTraceData(@__ctrl,null,554,44,false);
            return @__ctrl;
        }

                /// <summary>
                /// throwOnError is false, so when the tracing assembly is absent this returns null
                /// and every trace wrapper silently does nothing.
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
                /// Looked up once for the type; null means SetTraceData calls are skipped.
                /// </summary>
                private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod
                    = __PageInspector_LoadHelper("SetTraceData");

                /// <summary>
                /// Forwards the arguments to the static helper with a null target.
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
            
        /// <summary>
        /// Builds the begin control and keeps it in the inherited _t_begin1 field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private global::ASP.t_begin_ascx @__BuildControl_t_begin1() {
            global::ASP.t_begin_ascx @__ctrl;
            @__ctrl = new global::ASP.t_begin_ascx();
_t_begin1 = @__ctrl;
            ((System.Web.UI.UserControl)(@__ctrl)).InitializeAsUserControl(this.Page);
            @__ctrl.ID = "_t_begin1";
            __PageInspector_SetTraceData(@__ctrl,null,7041,46,false);
            return @__ctrl;
        }
        
        /// <summary>
        /// Child order fixes the indices used in rendering: head is Controls[0] and begin is
        /// Controls[1].
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(global::ASP.chartportfolio_aspx @__ctrl) {
            this.InitializeCulture();
            global::ASP.t_head_ascx @__ctrl1 = this.@__BuildControl_t_head1();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            global::ASP.t_begin_ascx @__ctrl2 = this.@__BuildControl_t_begin1();
            @__parser.AddParsedSubObject(@__ctrl2);
            // After this the children render only where __Render__control1 calls RenderControl on
            // them.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",413,54,false);
            // Buffering is enabled before the first write, so the output, including the per-row
            // loop, stays buffered until the response is flushed.
            System.Web.HttpContext.Current.Response.Buffer = true;
            __PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",467,18,true);
 @__w.Write("\r\n<html>\r\n<head>\r\n");
__PageInspector_EndRenderTracing(@__w);
              parameterContainer.Controls[0].RenderControl(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",598,6372,true);
            // Writes a long static block from the string resource instead of an inline literal.
            this.WriteUTF8ResourceString(@__w, 3173, 6372, true);
__PageInspector_EndRenderTracing(@__w);
             parameterContainer.Controls[1].RenderControl(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",7087,72,true);
 @__w.Write("\r\n\r\n<span class=\"heading\">Your portfolio</span><br>\r\n<span class=\"date\">");
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",7159,31,false);
                // The "D" format gives the long date pattern of the current culture, so the text
                // changes with the culture that InitializeCulture set up.
                @__w.Write(System.DateTime.Now.ToString("D"));
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",7190,1495,true);
            this.WriteUTF8ResourceString(@__w, 9545, 1495, true);
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",8685,101,false);
// The account ID read from the head control is turned into an int and passed to ListPositions. The
// result replaces whatever rs held before.
rs = objAccount.ListPositions(System.SystemExtensions.ToInt((object)_t_head1.g_AccountID));
// The test runs before each row, so if the set starts at EOF no stock element is written and
// rendering goes straight to the closing tags.
for (; !(rs.EOF); rs.MoveNext()) {
            // These trace calls sit inside the loop body, so each row produces its own begin and
            // end trace pairs.
            __PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",8786,31,true);
 @__w.Write("\r\n     <stock>\r\n       <symbol>");
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",8817,87,false);
  // Each field goes through ToStr, then TrimB, then HtmlEncode, so a ticker or company name
  // containing < or & cannot break the surrounding elements.
  @__w.Write(System.Web.HttpContext.Current.Server.HtmlEncode(System.SystemExtensions.TrimB(System.SystemExtensions.ToStr(rs.Fields["ticker"].Value)))); 
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",8904,24,true);
 @__w.Write("</symbol>\r\n       <name>");
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",8928,88,false);
  @__w.Write(System.Web.HttpContext.Current.Server.HtmlEncode(System.SystemExtensions.TrimB(System.SystemExtensions.ToStr(rs.Fields["company"].Value)))); 
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",9016,21,true);
 @__w.Write("</name>\r\n       <qty>");
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",9037,92,false);
  // Column names differ from element names: SharesOwned feeds qty, LastPrice feeds last_price and
  // AvgPricePaid feeds avg_price, so renaming a column means changing the string here.
  @__w.Write(System.Web.HttpContext.Current.Server.HtmlEncode(System.SystemExtensions.TrimB(System.SystemExtensions.ToStr(rs.Fields["SharesOwned"].Value)))); 
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",9129,27,true);
 @__w.Write("</qty>\r\n       <last_price>");
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",9156,90,false);
  @__w.Write(System.Web.HttpContext.Current.Server.HtmlEncode(System.SystemExtensions.TrimB(System.SystemExtensions.ToStr(rs.Fields["LastPrice"].Value)))); 
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",9246,33,true);
 @__w.Write("</last_price>\r\n       <avg_price>");
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",9279,93,false);
  @__w.Write(System.Web.HttpContext.Current.Server.HtmlEncode(System.SystemExtensions.TrimB(System.SystemExtensions.ToStr(rs.Fields["AvgPricePaid"].Value)))); 
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",9372,32,true);
 @__w.Write("</avg_price>\r\n     </stock>\r\n   ");
__PageInspector_EndRenderTracing(@__w);
            // This trace span opens inside the loop and is ended after the loop, around the
            // release of rs.
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",9404,49,false);
            }
            // Drops the page's reference to the result set once the last row has been written.
            rs = null;
__PageInspector_EndRenderTracing(@__w);
            __PageInspector_BeginRenderTracing(@__w,"/DemoFMSWeb_csh/ChartPortfolio.aspx",9453,33,true);
 // Closes the portfolio, xml and html elements after the last stock element.
 @__w.Write("\r\n</portfolio>\r\n</xml>\r\n</html>\r\n");
__PageInspector_EndRenderTracing(@__w);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Must precede rendering, since both WriteUTF8ResourceString calls read from this
            // resource.
            this.SetStringResourcePointer(global::ASP.chartportfolio_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            // Adds the page and user control files as file dependencies of the response.
            this.AddWrappedFileDependencies(global::ASP.chartportfolio_aspx.@__fileDependencies);
            // Only marks request collections for validation; values that look like markup throw
            // when they are later read.
            this.Request.ValidateInput();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            return 428973706;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            // Delegates entirely to the base handler, which runs the lifecycle that ends in the
            // render delegate.
            base.ProcessRequest(context);
        }
    }
}

#pragma warning restore 1591
