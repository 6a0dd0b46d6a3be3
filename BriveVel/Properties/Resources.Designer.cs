namespace BriveVel.Properties {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée, destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder.
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis rexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BriveVel.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Keyboard.
        /// </summary>
        public static string app {
            get {
                return ResourceManager.GetString("app", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Reduce number of keys by row.
        /// </summary>
        public static string bt_lessTip {
            get {
                return ResourceManager.GetString("bt_lessTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Add number of keys by row.
        /// </summary>
        public static string bt_plusTip {
            get {
                return ResourceManager.GetString("bt_plusTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Close.
        /// </summary>
        public static string btclose {
            get {
                return ResourceManager.GetString("btclose", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une ressource de type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap close {
            get {
                object obj = ResourceManager.GetObject("close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Apply.
        /// </summary>
        public static string edit_button_apply {
            get {
                return ResourceManager.GetString("edit_button_apply", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Apply the current values.
        /// </summary>
        public static string edit_button_applytip {
            get {
                return ResourceManager.GetString("edit_button_applytip", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Reset.
        /// </summary>
        public static string edit_button_reset {
            get {
                return ResourceManager.GetString("edit_button_reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Restore keyboard status.
        /// </summary>
        public static string edit_button_resettip {
            get {
                return ResourceManager.GetString("edit_button_resettip", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Number of keys by row :.
        /// </summary>
        public static string edit_label_nbrows {
            get {
                return ResourceManager.GetString("edit_label_nbrows", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Retro compatibility with Fxx keys (use fix of only 15 columns window size) :.
        /// </summary>
        public static string edit_label_retro {
            get {
                return ResourceManager.GetString("edit_label_retro", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Send the values to the current window. Need 2 seconds before to select the good window.
        /// </summary>
        public static string edit_label_send {
            get {
                return ResourceManager.GetString("edit_label_send", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Reduce number of keys by row.
        /// </summary>
        public static string edit_label_show {
            get {
                return ResourceManager.GetString("edit_label_show", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Add.
        /// </summary>
        public static string edit_menu_insert {
            get {
                return ResourceManager.GetString("edit_menu_insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Delete.
        /// </summary>
        public static string edit_menu_remove {
            get {
                return ResourceManager.GetString("edit_menu_remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à ALT.
        /// </summary>
        public static string edit_menu_replace_alt {
            get {
                return ResourceManager.GetString("edit_menu_replace_alt", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à ALT-CTRL.
        /// </summary>
        public static string edit_menu_replace_altctrl {
            get {
                return ResourceManager.GetString("edit_menu_replace_altctrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Back (bs).
        /// </summary>
        public static string edit_menu_replace_bs {
            get {
                return ResourceManager.GetString("edit_menu_replace_bs", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Capslock (capslock).
        /// </summary>
        public static string edit_menu_replace_capslock {
            get {
                return ResourceManager.GetString("edit_menu_replace_capslock", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à CTRL.
        /// </summary>
        public static string edit_menu_replace_ctrl {
            get {
                return ResourceManager.GetString("edit_menu_replace_ctrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Next key (down).
        /// </summary>
        public static string edit_menu_replace_down {
            get {
                return ResourceManager.GetString("edit_menu_replace_down", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Nothing.
        /// </summary>
        public static string edit_menu_replace_empty {
            get {
                return ResourceManager.GetString("edit_menu_replace_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Half space.
        /// </summary>
        public static string edit_menu_replace_empty_half {
            get {
                return ResourceManager.GetString("edit_menu_replace_empty_half", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Quarter space.
        /// </summary>
        public static string edit_menu_replace_empty_quarter {
            get {
                return ResourceManager.GetString("edit_menu_replace_empty_quarter", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Display Fxx keys.
        /// </summary>
        public static string edit_menu_replace_Fxx {
            get {
                return ResourceManager.GetString("edit_menu_replace_Fxx", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Print Screen (impr).
        /// </summary>
        public static string edit_menu_replace_impr {
            get {
                return ResourceManager.GetString("edit_menu_replace_impr", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Insert (insert).
        /// </summary>
        public static string edit_menu_replace_insert {
            get {
                return ResourceManager.GetString("edit_menu_replace_insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Previous key (left).
        /// </summary>
        public static string edit_menu_replace_left {
            get {
                return ResourceManager.GetString("edit_menu_replace_left", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à More keys (other).
        /// </summary>
        public static string edit_menu_replace_more {
            get {
                return ResourceManager.GetString("edit_menu_replace_more", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Pause (pause).
        /// </summary>
        public static string edit_menu_replace_pause {
            get {
                return ResourceManager.GetString("edit_menu_replace_pause", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Enter (enter).
        /// </summary>
        public static string edit_menu_replace_return {
            get {
                return ResourceManager.GetString("edit_menu_replace_return", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Next key (right).
        /// </summary>
        public static string edit_menu_replace_right {
            get {
                return ResourceManager.GetString("edit_menu_replace_right", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Shift.
        /// </summary>
        public static string edit_menu_replace_shift {
            get {
                return ResourceManager.GetString("edit_menu_replace_shift", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Blank (space).
        /// </summary>
        public static string edit_menu_replace_space {
            get {
                return ResourceManager.GetString("edit_menu_replace_space", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Delete (sup).
        /// </summary>
        public static string edit_menu_replace_supp {
            get {
                return ResourceManager.GetString("edit_menu_replace_supp", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Tab (tab).
        /// </summary>
        public static string edit_menu_replace_tab {
            get {
                return ResourceManager.GetString("edit_menu_replace_tab", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Previous key (up).
        /// </summary>
        public static string edit_menu_replace_up {
            get {
                return ResourceManager.GetString("edit_menu_replace_up", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Next key (updw).
        /// </summary>
        public static string edit_menu_replace_updw {
            get {
                return ResourceManager.GetString("edit_menu_replace_updw", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Windows (win).
        /// </summary>
        public static string edit_menu_replace_win {
            get {
                return ResourceManager.GetString("edit_menu_replace_win", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Replace.
        /// </summary>
        public static string edit_menu_replace1 {
            get {
                return ResourceManager.GetString("edit_menu_replace1", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Replace with.
        /// </summary>
        public static string edit_menu_replace2 {
            get {
                return ResourceManager.GetString("edit_menu_replace2", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Error while exporting keyboard.
        /// </summary>
        public static string error_export {
            get {
                return ResourceManager.GetString("error_export", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Error while importing keyboard.
        /// </summary>
        public static string error_import {
            get {
                return ResourceManager.GetString("error_import", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à file empty or loading error.
        /// </summary>
        public static string error_loadfile {
            get {
                return ResourceManager.GetString("error_loadfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Export error.
        /// </summary>
        public static string export_error {
            get {
                return ResourceManager.GetString("export_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Keyboard exported successfylly..
        /// </summary>
        public static string export_successful {
            get {
                return ResourceManager.GetString("export_successful", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Click on this button to go on next keyboard.
        /// </summary>
        public static string go_nextTip {
            get {
                return ResourceManager.GetString("go_nextTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Click on this button to go on previous keyboard.
        /// </summary>
        public static string go_previousTip {
            get {
                return ResourceManager.GetString("go_previousTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Import error.
        /// </summary>
        public static string import_error {
            get {
                return ResourceManager.GetString("import_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Keyboard imported successfully.
        /// </summary>
        public static string import_successful {
            get {
                return ResourceManager.GetString("import_successful", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Print Screen.
        /// </summary>
        public static string key_impr {
            get {
                return ResourceManager.GetString("key_impr", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Delete.
        /// </summary>
        public static string key_supp {
            get {
                return ResourceManager.GetString("key_supp", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une ressource de type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap lang_fr {
            get {
                object obj = ResourceManager.GetObject("lang_fr", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à No licence found.
        /// </summary>
        public static string licence_needed {
            get {
                return ResourceManager.GetString("licence_needed", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Abort.
        /// </summary>
        public static string license_abort {
            get {
                return ResourceManager.GetString("license_abort", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Check.
        /// </summary>
        public static string license_check {
            get {
                return ResourceManager.GetString("license_check", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Enter.
        /// </summary>
        public static string license_enter {
            get {
                return ResourceManager.GetString("license_enter", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Enter a valid license.
        /// </summary>
        public static string license_enter_tip {
            get {
                return ResourceManager.GetString("license_enter_tip", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à License fault.
        /// </summary>
        public static string license_message_badcode {
            get {
                return ResourceManager.GetString("license_message_badcode", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Check internet connection or to use in 3 days.
        /// </summary>
        public static string license_message_badnetwork {
            get {
                return ResourceManager.GetString("license_message_badnetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Sorry, app is not licensed !&lt;BR&gt;Ask for a new licence key.
        /// </summary>
        public static string license_message_endoflive {
            get {
                return ResourceManager.GetString("license_message_endoflive", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Enter a valid key&lt;br&gt;How to get one ?&lt;br&gt;Open the request form, answer and wait an email with the code.
        /// </summary>
        public static string license_message_explain {
            get {
                return ResourceManager.GetString("license_message_explain", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à This product is reserved to authorized people or companies.
        /// </summary>
        public static string license_message_reserved {
            get {
                return ResourceManager.GetString("license_message_reserved", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Please wait, license validation in progress...
        /// </summary>
        public static string license_message_validation {
            get {
                return ResourceManager.GetString("license_message_validation", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à KeyBoard Licence.
        /// </summary>
        public static string license_title {
            get {
                return ResourceManager.GetString("license_title", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Authorized, thank you !&lt;BR&gt;Your license is valid for 3 years.
        ///&lt;BR&gt;Thanks for using our product.&lt;BR&gt;
        /// </summary>
        public static string license_validated {
            get {
                return ResourceManager.GetString("license_validated", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une ressource de type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon logo {
            get {
                object obj = ResourceManager.GetObject("logo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à About.
        /// </summary>
        public static string menu_about {
            get {
                return ResourceManager.GetString("menu_about", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Configure.
        /// </summary>
        public static string menu_configuration {
            get {
                return ResourceManager.GetString("menu_configuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Duplicate.
        /// </summary>
        public static string menu_duplicate {
            get {
                return ResourceManager.GetString("menu_duplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Edit.
        /// </summary>
        public static string menu_edit {
            get {
                return ResourceManager.GetString("menu_edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Quit app.
        /// </summary>
        public static string menu_exit {
            get {
                return ResourceManager.GetString("menu_exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Export.
        /// </summary>
        public static string menu_export {
            get {
                return ResourceManager.GetString("menu_export", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Import.
        /// </summary>
        public static string menu_import {
            get {
                return ResourceManager.GetString("menu_import", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Keyboard.
        /// </summary>
        public static string menu_keyboard {
            get {
                return ResourceManager.GetString("menu_keyboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à New.
        /// </summary>
        public static string menu_new {
            get {
                return ResourceManager.GetString("menu_new", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Next.
        /// </summary>
        public static string menu_next {
            get {
                return ResourceManager.GetString("menu_next", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Options.
        /// </summary>
        public static string menu_parameter {
            get {
                return ResourceManager.GetString("menu_parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Previous.
        /// </summary>
        public static string menu_previous {
            get {
                return ResourceManager.GetString("menu_previous", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Remove.
        /// </summary>
        public static string menu_remove {
            get {
                return ResourceManager.GetString("menu_remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Repeat.
        /// </summary>
        public static string menu_repeat {
            get {
                return ResourceManager.GetString("menu_repeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Restore.
        /// </summary>
        public static string menu_restore {
            get {
                return ResourceManager.GetString("menu_restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Save.
        /// </summary>
        public static string menu_save {
            get {
                return ResourceManager.GetString("menu_save", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Always on top.
        /// </summary>
        public static string menu_topmost {
            get {
                return ResourceManager.GetString("menu_topmost", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Update app.
        /// </summary>
        public static string menu_update {
            get {
                return ResourceManager.GetString("menu_update", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Problem while updating !.
        /// </summary>
        public static string update_error {
            get {
                return ResourceManager.GetString("update_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Need an update !.
        /// </summary>
        public static string update_to_update {
            get {
                return ResourceManager.GetString("update_to_update", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à No update needed !.
        /// </summary>
        public static string update_updated {
            get {
                return ResourceManager.GetString("update_updated", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Recherche une chaîne localisée semblable à Last keyboard !.
        /// </summary>
        public static string warning_nomore_keyboard {
            get {
                return ResourceManager.GetString("warning_nomore_keyboard", resourceCulture);
            }
        }
    }
}
