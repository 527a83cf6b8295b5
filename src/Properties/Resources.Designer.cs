namespace RemoteplayUI.Properties
{
#pragma warning disable 1591

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceManager;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceManager, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RemoteplayUI.Properties.Resources", typeof(Resources).Assembly);
                    resourceManager = temp;
                }
                return resourceManager;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap Back_152x152
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_152x152", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Back_1522
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_152x152-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Back_19
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_19", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Back_192
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_19-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Back_76x76
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_76x76", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Back_762
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_76x76-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Back_hovered_19
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_hovered_19", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Back_hovered_192
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_hovered_19-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Back_selected_19
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_selected_19", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Back_selected_192
        {
            get
            {
                object obj = ResourceManager.GetObject("Back_selected_19-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap BG_1024
        {
            get
            {
                object obj = ResourceManager.GetObject("BG_1024", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Button_131
        {
            get
            {
                object obj = ResourceManager.GetObject("Button_131", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Button_132x24
        {
            get
            {
                object obj = ResourceManager.GetObject("Button_132x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Button_132x68
        {
            get
            {
                object obj = ResourceManager.GetObject("Button_132x68", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap bp_132x68
        {
            get
            {
                object obj = ResourceManager.GetObject("bp_132x68", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Button_132x
        {
            get
            {
                object obj = ResourceManager.GetObject("Button_132x68-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Button_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Button_132x68-3", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Button_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Button_132x68-4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Button_1
        {
            get
            {
                object obj = ResourceManager.GetObject("Button_132x68-5", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Consolebig
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_big", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_al
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_al", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_al_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_al-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_al_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_al-3", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_al_4
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_al-4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_ap
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_ap", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_ap_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_ap-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_ap_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_ap-3", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_ap_4
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_ap-4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_hovering
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_hovering", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_hovering_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_hovering-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_hovering_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_hovering-3", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_hovering_4
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_hovering-4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_l
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_l", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_l_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_l-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_l_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_l-3", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap console_small_l_4
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_l-4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small-3", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_4
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small-4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_consoleicon
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_consoleicon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_pairing
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_pairing", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_pairing_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_pairing-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_pairing_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_pairing-3", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_pairing_4
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_pairing-4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_select
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_select", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_select_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_select-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_select_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_select-3", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Console_small_select_4
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_small_select-4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Consolemedium
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_medium", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap consolemedium2
        {
            get
            {
                object obj = ResourceManager.GetObject("Console_medium-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Delete_19
        {
            get
            {
                object obj = ResourceManager.GetObject("Delete_19", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Delete_192
        {
            get
            {
                object obj = ResourceManager.GetObject("Delete_19-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Delete_hover_19
        {
            get
            {
                object obj = ResourceManager.GetObject("Delete_hover_19", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Delete_hover_192
        {
            get
            {
                object obj = ResourceManager.GetObject("Delete_hover_19-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap down
        {
            get
            {
                object obj = ResourceManager.GetObject("down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Logo_512x512
        {
            get
            {
                object obj = ResourceManager.GetObject("Logo_512x512", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap PlayStation_PNG_Logo
        {
            get
            {
                object obj = ResourceManager.GetObject("PlayStation_PNG_Logo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Select_19
        {
            get
            {
                object obj = ResourceManager.GetObject("Select_19", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Select_192
        {
            get
            {
                object obj = ResourceManager.GetObject("Select_19-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string PSRemotePlayMAC
        {
            get
            {
                return ResourceManager.GetString("PSRemotePlayMAC", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap Setting
        {
            get
            {
                object obj = ResourceManager.GetObject("Setting", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Setting_2
        {
            get
            {
                object obj = ResourceManager.GetObject("Setting-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Setting_3
        {
            get
            {
                object obj = ResourceManager.GetObject("Setting-3", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Standby_19
        {
            get
            {
                object obj = ResourceManager.GetObject("Standby_19", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Standby_192
        {
            get
            {
                object obj = ResourceManager.GetObject("Standby_19-2", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap up
        {
            get
            {
                object obj = ResourceManager.GetObject("up", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
