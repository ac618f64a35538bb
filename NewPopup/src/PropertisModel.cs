/*
 * Holds two view-model classes for WPF data binding, where each setter stores its value and raises
 * PropertyChanged with the property's name so that bound controls refresh. DownlodePropertis
 * carries a single scroll value and serves as the popup window's data context. The propertis class
 * groups code, identifier, numeric and list fields together with a check state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace NewPopup
{

    /// <summary>
    /// The popup window holds one static instance of this class as its DataContext.
    /// </summary>
    public class DownlodePropertis : INotifyPropertyChanged
    {
        private int _scrollBinding;
        public int scrollBinding
        {
            get
            {
                return _scrollBinding;
            }
            set
            {
                _scrollBinding = value;
                // This string must match the property name exactly, or bindings to scrollBinding
                // are not refreshed.
                ChangeProperty("scrollBinding");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers PropertyChanged is null and the call does nothing; the event is
        /// raised even when the new value equals the old one.
        /// </summary>
        public void ChangeProperty(string property)
        {
            if (PropertyChanged != null)
            { PropertyChanged(this, new PropertyChangedEventArgs(property)); }
        }
    }

    public class propertis : INotifyPropertyChanged
    {
        private double _ALGN;
        /// <summary>
        /// The string fields start empty rather than null, so bound text shows nothing until set,
        /// while _comment starts null and the doubles start at zero.
        /// </summary>
        private string _CODE = string.Empty;
        private string _PID = string.Empty;
        private string _callingOPID = string.Empty;
        private string _taskOPID = string.Empty;
        private double _DWLD;
        private List<string> _Bundle = new List<string>();
        private string _comment;
        private bool _isChecked;
        public event PropertyChangedEventHandler PropertyChanged;

        public void propertyChange(string property)
        {
            if (PropertyChanged != null)
            { PropertyChanged(this, new PropertyChangedEventArgs(property)); }
        }
        /// <summary>
        /// This property is backed by _comment and raised under the name ChkClose, so bindings must
        /// refer to ChkClose.
        /// </summary>
        public string ChkClose
        {
            get { return _comment; }
            set
            {
                _comment = value;
                propertyChange("ChkClose");
            }
        }
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                propertyChange("IsChecked");
            }
        }
        public double ALGN
        {
            get { return _ALGN; }
            set
            {
                _ALGN = value;
                propertyChange("ALGN");
            }
        }
        public string CODE
        {
            get { return _CODE; }
            set
            {
                _CODE = value;
                propertyChange("CODE");
            }
        }
        public string PID
        {
            get { return _PID; }
            set
            {
                _PID = value;
                propertyChange("PID");
            }
        }
        public string TaskOPID
        {
            get { return _taskOPID; }
            set
            {
                _taskOPID = value;
                propertyChange("TaskOPID");
            }
        }

        public string CallingOPID
        {
            get { return _callingOPID; }
            set
            {
                _callingOPID = value;
                propertyChange("CallingOPID");
            }
        }
        public double DWLD
        {
            get { return _DWLD; }
            set
            {
                _DWLD = value;
                propertyChange("DWLD");
            }
        }
        /// <summary>
        /// Only assigning a new list raises a change; adding to or removing from the existing list
        /// does not notify bindings.
        /// </summary>
        public List<string> Bundle
        {
            get { return _Bundle; }
            set
            {
                _Bundle = value;
                propertyChange("Bundle");
            }
        }
    }
   
}
