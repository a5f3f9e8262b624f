/*
 * Shows a text message bound to its own PageMessage property, notifying WPF bindings on every
 * assignment, and starts with the no-connection message.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace QManagement.UserControls
{
    public partial class MessageUserControl : UserControl, INotifyPropertyChanged
    {
        private string pageMessage;
        public event PropertyChangedEventHandler PropertyChanged;

        public string PageMessage 
        { 
            get => pageMessage;  
            set 
            { 
                pageMessage = value;
                // Raised on every assignment, even when the text is unchanged.
                OnPropertyChanged("PageMessage");
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public MessageUserControl()
        {
            InitializeComponent();
            // Setting the control as its own DataContext lets its XAML bind directly to
            // PageMessage.
            this.DataContext = this;

            PageMessage = "NU EXISTA CONEXIUNE DE INTERNET.\n " +
                    "VA RUGAM CONTACTATI ADMINISTRATORUL!";
        }
    }
}
