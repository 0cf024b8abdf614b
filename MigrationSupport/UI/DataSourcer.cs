/*
 * Adds DataField and DataSource properties to bindable controls and rebinds a control each time
 * either property is set. Both setters go through TrappedTryUpdateBinding, which stores any
 * exception per control in Errors instead of throwing. When the source is a Recordset, controls
 * bound to it share one BindingSource, and the recordset's MoveComplete event moves that
 * BindingSource to the recordset's RowIndex. The property to bind is chosen by reflection:
 * DefaultBindingProperty first, then DefaultMember, then Text.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

namespace MigrationSupportUI
{
    [ProvideProperty("DataField", typeof(Control))]
    [ProvideProperty("DataSource", typeof(Control))]
    public class DataSourcer : Component,IExtenderProvider
    {
        /// <summary>
        /// Per-control settings. The setters remove an entry when its value is empty or null, so a
        /// key being present means a value is set.
        /// </summary>
        private Dictionary<Control, string> _dataFields = new Dictionary<Control,string>();
        private Dictionary<Control, System.ComponentModel.IListSource> _dataSources =
            new Dictionary<Control,IListSource>();
        /// <summary>
        /// Keyed by the Recordset instance, so every control bound to the same recordset shares one
        /// BindingSource and one row position.
        /// </summary>
        private Dictionary<object,BindingSource> _bindingSources = new Dictionary<object,BindingSource>();
        /// <summary>
        /// Holds one exception per control. A later failure replaces the earlier one, and this
        /// class only ever adds or replaces entries.
        /// </summary>
        private Dictionary<Control, Exception> _errors = new Dictionary<Control, Exception>();

        public DataSourcer()
        {
        }

        public DataSourcer(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// Builds a snapshot copy, so errors recorded after this call do not appear in the returned
        /// collection.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<KeyValuePair<Control,Exception>> Errors
        {
            get
            {
                List<KeyValuePair<Control, Exception>> ret = new List<KeyValuePair<Control, Exception>>();
                foreach (Control ctl in _errors.Keys)
                {
                    ret.Add(new KeyValuePair<Control, Exception>(ctl, _errors[ctl]));
                }
                return ret.AsReadOnly();
            }
        }

        #region IExtender provider methods
        /// <summary>
        /// IBindableComponent and Control are both required because binding goes through
        /// Control.DataBindings.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            return extendee is IBindableComponent
                && extendee is Control
                && !(extendee is DataSourcer);
        }

        public string GetDataField(Control control)
        {
            if (_dataFields.ContainsKey(control)) return _dataFields[control];
            return "";
        }

        public void SetDataField(Control control, string field)
        {
            // A null or empty field is stored and then removed. The rebind still runs, so clearing
            // the field unbinds the control.
            if (_dataFields.ContainsKey(control)) _dataFields[control] = field;
            else _dataFields.Add(control, field);
            if (String.IsNullOrEmpty(field))
            {
                _dataFields.Remove(control);
            }

            TrappedTryUpdateBinding(control);
        }

        public IListSource GetDataSource(Control control)
        {
            if (_dataSources.ContainsKey(control)) return _dataSources[control];
            return null;
        }

        public void SetDataSource(Control control, System.ComponentModel.IListSource source)
        {
            if (_dataSources.ContainsKey(control)) _dataSources[control] = source;
            else _dataSources.Add(control, source);
            // A null source clears the entry the same way, and the rebind that follows removes the
            // existing binding.
            if (source==null)
            {
                _dataSources.Remove(control);
            }
            
            TrappedTryUpdateBinding(control);
        }
        #endregion

        /// <summary>
        /// Swallows failures so that setting one property before the other, as a designer may do,
        /// does not throw. Read the cause from Errors.
        /// </summary>
        public void TrappedTryUpdateBinding(Control control)
        {
            try
            {
                TryUpdateBinding(control);
            }
            catch (Exception err)
            {
                if (!_errors.ContainsKey(control)) _errors.Add(control, null);
                _errors[control] = err;
            }
        }


        public void TryUpdateBinding(Control control)
        {
            object source = GetDataSource(control);
            string field = GetDataField(control);
            // Binding happens only when both properties are set. Otherwise the method just clears
            // any existing binding.
            bool hasBinding = (source != null && !String.IsNullOrEmpty(field));
            
            // Only the first binding is examined, but Clear removes every binding on the control.
            if (control.DataBindings.Count > 0)
            {
                object bound = control.DataBindings[0].DataSource;    // what the control was bound to: a recordset's BindingSource, or the source itself
                control.DataBindings.Clear();
                if (bound is BindingSource && ((BindingSource)bound).DataSource is MigrationSupport.DataLib.SqlClient.Recordset)
                {
                    MigrationSupport.DataLib.SqlClient.Recordset rec = ((BindingSource)bound).DataSource as MigrationSupport.DataLib.SqlClient.Recordset;
                    // Removes one handler subscription, matching the one added each time a control
                    // is bound to this recordset.
                    rec.MoveComplete -= new EventHandler(rec_MoveComplete);
                    // This control's bindings are already cleared at this point, so the check
                    // counts only other controls. The shared BindingSource is dropped only when
                    // none of them still use it.
                    if (_bindingSources.ContainsKey(rec) && !_dataSources.Keys.Any(other => other.DataBindings.Count > 0 && other.DataBindings[0].DataSource == bound))
                        _bindingSources.Remove(rec);    // kept while other controls are bound to it
                }
            }
            if (hasBinding)
            {
                //create the control
                CreateControl(control);
                string property = GetProperty(control);

                if (source is MigrationSupport.DataLib.SqlClient.Recordset)
                {

                    MigrationSupport.DataLib.SqlClient.Recordset rec = source as MigrationSupport.DataLib.SqlClient.Recordset;
                    rec.MoveComplete += new EventHandler(rec_MoveComplete);
                    // A new BindingSource is created even when a cached one exists. It is stored
                    // only for the first control bound to this recordset.
                    BindingSource bindingSource = new BindingSource();
                    if (!_bindingSources.ContainsKey(source))
                    {
                        bindingSource.DataSource = source;
                        _bindingSources.Add(source, bindingSource);
                    }
                    else
                    {
                        bindingSource = _bindingSources[source];
                    }
                    control.DataBindings.Add(
                        property,
                        bindingSource, field,
                        true,
                        DataSourceUpdateMode.OnPropertyChanged
                        );
                    // Sets the position at once so the control shows the recordset's current row
                    // rather than waiting for the next move.
                    rec_MoveComplete(rec,EventArgs.Empty);
                }
                else
                {
                    control.DataBindings.Add(
                        property,
                        source, field,
                        true,
                        DataSourceUpdateMode.OnPropertyChanged
                        );
                }
                control.Refresh();
            }
        }


        private static void CreateControl(Control control)
        {
            // Looks up the non-public CreateControl(bool) overload and invokes it with true. The
            // public parameterless CreateControl is the fallback when the overload is not found.
            MethodInfo method = control.GetType().GetMethod("CreateControl", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
            if (method == null) control.CreateControl(); // Mono's Control has no CreateControl(bool)
            else method.Invoke(control, new object[] { true });
        }

        #region Recordset events
        private void rec_MoveComplete(object sender, EventArgs e)
        {
            MigrationSupport.DataLib.SqlClient.Recordset rec = sender as MigrationSupport.DataLib.SqlClient.Recordset;
            if (rec != null)
            {
                // The indexer throws KeyNotFoundException if this recordset's BindingSource has
                // already been removed from the map.
                BindingSource bindingSource = _bindingSources[rec];
                bindingSource.Position = rec.RowIndex;
            }
        }
        #endregion

        #region Reflection stuff
        /// <summary>
        /// An empty string means "not found" at each step. For example, a control with neither
        /// attribute falls through to "Text", or gets "" if it has no Text member.
        /// </summary>
        public string GetProperty(Control control)
        {
            string ret = GetDefaultBindingName(control);
            if (ret == "") ret = GetDefaultMemberName(control);
            if (ret == "") ret = GetTypeProperty(control, "Text");
            return ret;
        }

        public string GetTypeProperty(Control control, string findName)
        {
            System.Type type = control.GetType();
            // GetMember searches public members by exact, case-sensitive name. Returning the
            // member's own name only confirms that the member exists.
            MemberInfo[] members = type.GetMember(findName);
            if (members.Length > 0) return members[0].Name;
            return "";
        }

        public string GetDefaultBindingName(Control control)
        {
            //see if the item has an Attribute set to describe the bindable item

            System.Type type = control.GetType();
            // The inherit argument is false, so only the attribute declared on the control's exact
            // type is seen. A subclass of an attributed control falls through to the next lookup.
            object[] attributes = type.GetCustomAttributes(typeof(DefaultBindingPropertyAttribute), false);
            if (attributes.Length > 0)
            {
                DefaultBindingPropertyAttribute att = (DefaultBindingPropertyAttribute)attributes[0];
                MemberInfo[] members = type.GetMember(att.Name);
                if (members.Length > 0)
                {
                    return members[0].Name;
                }
            }

            return "";
        }

        public string GetDefaultMemberName(Control control)
        {
            //see if the item has an Attribute set to describe the bindable item

            System.Type type = control.GetType();
            // This lookup also ignores attributes inherited from base types, for the same reason.
            object[] attributes = type.GetCustomAttributes(typeof(System.Reflection.DefaultMemberAttribute), false);
            if (attributes.Length > 0)
            {
                System.Reflection.DefaultMemberAttribute att = (System.Reflection.DefaultMemberAttribute)attributes[0];
                MemberInfo[] members = type.GetMember(att.MemberName);
                if (members.Length > 0)
                {
                    return members[0].Name;
                }
            }

            return "";
        }
        #endregion
    }
}
