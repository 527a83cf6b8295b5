/*
 * Code-behind for a WPF resource dictionary whose constructor does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace RemoteplayUI.page
{
    public partial class ResourceDictionaryWPF : ResourceDictionary {
        public ResourceDictionaryWPF() {
        }
    }
}
