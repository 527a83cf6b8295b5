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

        internal static global::System.Drawing.Bitmap BackGround
        {
            get
            {
                object obj = ResourceManager.GetObject("BackGround", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap MutedBackGround
        {
            get
            {
                object obj = ResourceManager.GetObject("MutedBackGround", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap PS_Cross
        {
            get
            {
                object obj = ResourceManager.GetObject("PS_Cross", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap PushBackGround
        {
            get
            {
                object obj = ResourceManager.GetObject("PushBackGround", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap TopSlider
        {
            get
            {
                object obj = ResourceManager.GetObject("TopSlider", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap batteryEmpty
        {
            get
            {
                object obj = ResourceManager.GetObject("batteryEmpty", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap batteryFull
        {
            get
            {
                object obj = ResourceManager.GetObject("batteryFull", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap batteryHalfFull
        {
            get
            {
                object obj = ResourceManager.GetObject("batteryHalfFull", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap batteryNearEmpty
        {
            get
            {
                object obj = ResourceManager.GetObject("batteryNearEmpty", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap batteryNone
        {
            get
            {
                object obj = ResourceManager.GetObject("batteryNone", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chat_password_asterisk_black
        {
            get
            {
                object obj = ResourceManager.GetObject("chat_password_asterisk_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chat_password_asterisk_white
        {
            get
            {
                object obj = ResourceManager.GetObject("chat_password_asterisk_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chat_password_guide_black
        {
            get
            {
                object obj = ResourceManager.GetObject("chat_password_guide_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chat_password_guide_white
        {
            get
            {
                object obj = ResourceManager.GetObject("chat_password_guide_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chh
        {
            get
            {
                object obj = ResourceManager.GetObject("chh", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chi
        {
            get
            {
                object obj = ResourceManager.GetObject("chi", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chj
        {
            get
            {
                object obj = ResourceManager.GetObject("chj", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chk
        {
            get
            {
                object obj = ResourceManager.GetObject("chk", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chm
        {
            get
            {
                object obj = ResourceManager.GetObject("chm", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap chn
        {
            get
            {
                object obj = ResourceManager.GetObject("chn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_back_black
        {
            get
            {
                object obj = ResourceManager.GetObject("common_back_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_back_white
        {
            get
            {
                object obj = ResourceManager.GetObject("common_back_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_controller_black
        {
            get
            {
                object obj = ResourceManager.GetObject("common_controller_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_controller_white
        {
            get
            {
                object obj = ResourceManager.GetObject("common_controller_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_ps_5_black
        {
            get
            {
                object obj = ResourceManager.GetObject("common_ps_5_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_ps_5_white
        {
            get
            {
                object obj = ResourceManager.GetObject("common_ps_5_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_ps_black
        {
            get
            {
                object obj = ResourceManager.GetObject("common_ps_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_ps_top_black
        {
            get
            {
                object obj = ResourceManager.GetObject("common_ps_top_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_ps_top_white
        {
            get
            {
                object obj = ResourceManager.GetObject("common_ps_top_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_ps_white
        {
            get
            {
                object obj = ResourceManager.GetObject("common_ps_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_settings_black
        {
            get
            {
                object obj = ResourceManager.GetObject("common_settings_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_settings_white
        {
            get
            {
                object obj = ResourceManager.GetObject("common_settings_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_user_black
        {
            get
            {
                object obj = ResourceManager.GetObject("common_user_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap common_user_white
        {
            get
            {
                object obj = ResourceManager.GetObject("common_user_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap mic_level_high_button
        {
            get
            {
                object obj = ResourceManager.GetObject("mic_level_high_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap mic_level_low_button
        {
            get
            {
                object obj = ResourceManager.GetObject("mic_level_low_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap mic_mute_button
        {
            get
            {
                object obj = ResourceManager.GetObject("mic_mute_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap mic_na_button
        {
            get
            {
                object obj = ResourceManager.GetObject("mic_na_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap mic_ok_button
        {
            get
            {
                object obj = ResourceManager.GetObject("mic_ok_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap option_active_button
        {
            get
            {
                object obj = ResourceManager.GetObject("option_active_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap option_button
        {
            get
            {
                object obj = ResourceManager.GetObject("option_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap ps_button
        {
            get
            {
                object obj = ResourceManager.GetObject("ps_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap quality_dialog_c
        {
            get
            {
                object obj = ResourceManager.GetObject("quality_dialog_c", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap quality_dialog_error
        {
            get
            {
                object obj = ResourceManager.GetObject("quality_dialog_error", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap quality_dialog_l
        {
            get
            {
                object obj = ResourceManager.GetObject("quality_dialog_l", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap quality_dialog_r
        {
            get
            {
                object obj = ResourceManager.GetObject("quality_dialog_r", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap quickaccess_host_images_ps4
        {
            get
            {
                object obj = ResourceManager.GetObject("quickaccess_host_images_ps4", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap quickaccess_host_images_ps4_black
        {
            get
            {
                object obj = ResourceManager.GetObject("quickaccess_host_images_ps4_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap quickaccess_host_images_ps5
        {
            get
            {
                object obj = ResourceManager.GetObject("quickaccess_host_images_ps5", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap quickaccess_host_images_ps5_black
        {
            get
            {
                object obj = ResourceManager.GetObject("quickaccess_host_images_ps5_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap screen_full_button
        {
            get
            {
                object obj = ResourceManager.GetObject("screen_full_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap screen_not_full_button
        {
            get
            {
                object obj = ResourceManager.GetObject("screen_not_full_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap settings_history_dot_black
        {
            get
            {
                object obj = ResourceManager.GetObject("settings_history_dot_black", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap settings_history_dot_white
        {
            get
            {
                object obj = ResourceManager.GetObject("settings_history_dot_white", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap share_active_button
        {
            get
            {
                object obj = ResourceManager.GetObject("share_active_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap share_button
        {
            get
            {
                object obj = ResourceManager.GetObject("share_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap soundVolumeBackGround
        {
            get
            {
                object obj = ResourceManager.GetObject("soundVolumeBackGround", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap soundVolumeLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("soundVolumeLogo", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap toolbar_background
        {
            get
            {
                object obj = ResourceManager.GetObject("toolbar_background", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap twelveBackGround
        {
            get
            {
                object obj = ResourceManager.GetObject("twelveBackGround", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap volume_low_button
        {
            get
            {
                object obj = ResourceManager.GetObject("volume_low_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap volume_max_button
        {
            get
            {
                object obj = ResourceManager.GetObject("volume_max_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap volume_middle_button
        {
            get
            {
                object obj = ResourceManager.GetObject("volume_middle_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap volume_mute_button
        {
            get
            {
                object obj = ResourceManager.GetObject("volume_mute_button", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
