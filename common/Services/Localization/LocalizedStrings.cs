/*
 * Exposes each user-interface text as a static property whose body is a bare Get() call;
 * CallerMemberName makes the compiler pass the property's own name as the key. Get forwards to one
 * shared LocalizationManager, which looks the key up in the current language, then in English, and
 * finally returns the key itself. The class holds no text and raises no change events; bindings
 * through ResourceManager are refreshed by its relay of LocalizationManager.PropertyChanged.
 */
using System.Runtime.CompilerServices;

namespace WorkSpacesClient.Common.Services.Localization
{
    /// <summary>
    /// The client's strings in the current language. Each key is a static property (read at call
    /// time, and by reflection for enum descriptions); its text lives in the language files.
    /// </summary>
    public static class LocalizedStrings
    {
        /// <summary>
        /// Created by the type initializer on first use of this class; its constructor loads the
        /// English resource, so if that resource is missing or not valid JSON, the first access to
        /// any member here throws.
        /// </summary>
        public static LocalizationManager LocalizationManager { get; } = new LocalizationManager();

        /// <summary>
        /// Worked example: reading AMAZON_WORKSPACES_PRICING compiles to
        /// Get("AMAZON_WORKSPACES_PRICING"), so the text comes from that key in the embedded
        /// language file.
        /// </summary>
        public static string AMAZON_WORKSPACES_PRICING => Get();

        public static string BACK_TO_LOGIN => Get();

        /// <summary>
        /// With fr-FR selected and no BACK_TO_PIN entry in it, the English entry is returned; if
        /// English lacks it too, the caller gets the string "BACK_TO_PIN".
        /// </summary>
        public static string BACK_TO_PIN => Get();

        /// <summary>
        /// Renaming a property silently renames its key: every language file needs the same rename,
        /// or the interface shows the English text or the raw name.
        /// </summary>
        public static string CANCEL_BUTTON => Get();

        public static string CERTIFICATE_DIALOG_DESCRIPTION => Get();

        public static string CERTIFICATE_DIALOG_TITLE => Get();

        public static string CHANGE_COMPUTE_TYPE_DIALOG_TITLE => Get();

        public static string CHANGE_LANGUAGE_DIALOG_TITLE => Get();

        public static string CHANGE_REGISTRATION_CODE => Get();

        public static string CHANGING_YOUR_COMPUTE_TYPE => Get();

        public static string CLOSE_BUTTON => Get();

        public static string COMPUTE_TYPE_DESCRIPTION => Get();

        /// <summary>
        /// The CONNECTION_IN_PROGRESS_, CONNECTION_SUCCESS_ and CONNECTION_UNAVAILABLE_ groups
        /// share suffixes, but each property is a distinct key with its own file entry; nothing
        /// here builds one key from another.
        /// </summary>
        public static string CONNECTION_IN_PROGRESS_INTERNET => Get();

        public static string CONNECTION_IN_PROGRESS_NETWORK => Get();

        public static string CONNECTION_IN_PROGRESS_ROUND_TRIP_TIME => Get();

        public static string CONNECTION_IN_PROGRESS_TCP => Get();

        public static string CONNECTION_IN_PROGRESS_UDP => Get();

        public static string CONNECTION_IN_PROGRESS_WORKSPACES => Get();

        public static string CONNECTION_SUCCESS_INTERNET => Get();

        public static string CONNECTION_SUCCESS_NETWORK => Get();

        public static string CONNECTION_SUCCESS_ROUND_TRIP_TIME => Get();

        public static string CONNECTION_SUCCESS_TCP => Get();

        public static string CONNECTION_SUCCESS_UDP => Get();

        public static string CONNECTION_SUCCESS_WORKSPACES => Get();

        public static string CONNECTION_UNAVAILABLE_INTERNET => Get();

        public static string CONNECTION_UNAVAILABLE_NETWORK => Get();

        public static string CONNECTION_UNAVAILABLE_ROUND_TRIP_TIME => Get();

        public static string CONNECTION_UNAVAILABLE_TCP => Get();

        public static string CONNECTION_UNAVAILABLE_UDP => Get();

        public static string CONNECTION_UNAVAILABLE_WORKSPACES => Get();

        /// <summary>
        /// Key matching uses the dictionary's default comparer, ordinal and case-sensitive, so a
        /// file entry "Delete_Button" would not match this property.
        /// </summary>
        public static string DELETE_BUTTON => Get();

        public static string DEVICE_REDIRECT_DIALOG_TITLE => Get();

        public static string DEV_USE_LOCAL_COMBO_ITEM => Get();

        public static string DEV_USE_REMOTE_COMBO_ITEM => Get();

        public static string HARDWARE_ACCELERATION_DIALOG_TITLE => Get();

        public static string HARDWARE_ACCELERATION_ENABLE => Get();

        public static string HIGH_DPI_MODE => Get();

        public static string HOMERUN_CONNECTING => Get();

        public static string HOMERUN_ERROR_HOST => Get();

        public static string HOMERUN_ERROR_PORT => Get();

        public static string INCREASE_FROM_MAXIMUM_VOLUME_SIZE_MESSAGE => Get();

        public static string INCREASE_VOLUME_SIZE_CONTINUE_OPERATION_MESSAGE => Get();

        public static string INCREASE_VOLUME_SIZE_DIALOG_TITLE => Get();

        public static string INCREASE_VOLUME_SIZE_MESSAGE => Get();

        public static string INCREASE_VOLUME_SIZE_TO_NEW_SIZE => Get();

        /// <summary>
        /// Get returns the stored text unchanged; any placeholders in it are not filled here.
        /// </summary>
        public static string INCREASING_VOLUME_SIZE_STRING_FORMAT => Get();

        public static string INCREASING_YOUR_DISK_SIZE => Get();

        public static string INSTALL_DRIVER_BUTTON => Get();

        public static string KEEP_ME_LOGGED_IN => Get();

        public static string LABEL_ADDRESS => Get();

        public static string LABEL_CLIENT_VERSION => Get();

        public static string LABEL_COMPUTE_TYPE => Get();

        public static string LABEL_HOST_NAME => Get();

        public static string LABEL_ID => Get();

        public static string LABEL_IP_ADDRESS => Get();

        public static string LABEL_PASSWORD => Get();

        public static string LABEL_PORT => Get();

        public static string LABEL_PROTOCOL => Get();

        public static string LABEL_REGION => Get();

        public static string LABEL_REGISTRATION_CODE => Get();

        public static string LABEL_SESSION_IDS => Get();

        public static string LABEL_STATUS => Get();

        public static string LABEL_URL => Get();

        public static string LABEL_USERNAME => Get();

        public static string LABEL_WORKSPACE_NAME => Get();

        /// <summary>
        /// Every read repeats the lookup, so a value read before SetLocale and kept in a field
        /// stays in the old language; read the property again after a language change.
        /// </summary>
        public static string LEARN_MORE => Get();

        public static string MENU_ABOUT => Get();

        public static string MENU_DESKTOP => Get();

        public static string MENU_FULL_SCREEN => Get();

        public static string MENU_MANAGE_REGISTRATIONS => Get();

        public static string MENU_QUIT => Get();

        public static string MENU_SEND_CTRL_ALT_DEL => Get();

        public static string MENU_SEND_FEEDBACK => Get();

        public static string MENU_SESSION => Get();

        public static string MENU_SETTINGS => Get();

        public static string MENU_SUPPORT => Get();

        /// <summary>
        /// Properties are independent of one another, so adding a key means adding a property here
        /// and an entry in each language file; their order here does not matter.
        /// </summary>
        public static string NETWORK_DIALOG => Get();

        public static string NO_CONNECTION_INTERNET => Get();

        public static string NO_CONNECTION_NETWORK => Get();

        public static string NO_CONNECTION_ONE_PROTOCOL_TCP => Get();

        public static string NO_CONNECTION_ONE_PROTOCOL_UDP => Get();

        public static string NO_CONNECTION_ROUND_TRIP_TIME => Get();

        public static string NO_CONNECTION_TCP => Get();

        public static string NO_CONNECTION_UDP => Get();

        public static string NO_CONNECTION_WARNING_ROUND_TRIP_TIME => Get();

        public static string NO_CONNECTION_WORKSPACES => Get();

        /// <summary>
        /// Keys are looked up only when read, so a key with no entry in any file fails no check at
        /// startup; it simply shows its own name.
        /// </summary>
        public static string PREPARE_WORKSPACE_ERROR_FAILED => Get();

        public static string PREPARE_WORKSPACE_ERROR_NOT_FOUND => Get();

        public static string PREPARE_WORKSPACE_ERROR_PROTOCOL => Get();

        public static string PREPARE_WORKSPACE_FINDING => Get();

        public static string PREPARE_WORKSPACE_STARTING => Get();

        public static string PREPARE_WORKSPACE_TITLE => Get();

        public static string PROCESS_TAKE_AN_HOUR => Get();

        public static string PROXY_CUSTOM => Get();

        public static string PROXY_DIALOG_TITLE => Get();

        public static string PROXY_NONE => Get();

        public static string PROXY_SYSTEM => Get();

        public static string REBOOT_WORKSPACE => Get();

        public static string REBOOT_WORKSPACE_QUESTION => Get();

        public static string REBUILDING_YOUR_WORKSPACE => Get();

        public static string REBUILD_WORKSPACE => Get();

        public static string REBUILD_WORKSPACE_QUESTION => Get();

        public static string RECONNECT => Get();

        public static string REGISTER_BUTTON_TEXT_CONTINUE => Get();

        public static string REGISTER_BUTTON_TEXT_REGISTER => Get();

        public static string REGISTRATION_CODE_INVALID => Get();

        public static string REGISTRATION_PAGE_ALIAS_INTRO_MSG => Get();

        public static string REGISTRATION_PAGE_EXISTING_REG_CODE_INTRO_MSG => Get();

        public static string REGISTRATION_PAGE_INTRO_MSG => Get();

        public static string REGISTRATION_SERVICE_UNREACHABLE => Get();

        public static string RESTARTING_YOUR_WORKSPACE => Get();

        public static string RETRY_BUTTON => Get();

        public static string RUNNING_MODE_ALWAYS_ON_DESCRIPTION => Get();

        public static string RUNNING_MODE_AUTO_STOP_DESCRIPTION => Get();

        public static string SAVE_BUTTON => Get();

        public static string SELF_SERVICE_CHANGE_VOLUME_C_DRIVE => Get();

        public static string SELF_SERVICE_CHANGE_VOLUME_D_DRIVE => Get();

        public static string SELF_SERVICE_ERROR_BUSY => Get();

        public static string SELF_SERVICE_ERROR_FAILED => Get();

        public static string SELF_SERVICE_ERROR_SIGN_IN => Get();

        public static string SELF_SERVICE_SWITCH_RUNNING_MODE_ERROR => Get();

        /// <summary>
        /// These SESSION_ENDED_ keys are plain texts; this class holds no mapping from
        /// DisconnectReason to them.
        /// </summary>
        public static string SESSION_ENDED_CONNECTION_CLOSED => Get();

        public static string SESSION_ENDED_ERROR => Get();

        public static string SESSION_ENDED_HOST_CLOSED => Get();

        public static string SESSION_ENDED_HOST_RESTART => Get();

        public static string SESSION_ENDED_LOGGED_OFF => Get();

        public static string SESSION_ENDED_LOGGED_ON_ELSEWHERE => Get();

        public static string SESSION_ENDED_NETWORK => Get();

        public static string SESSION_ENDED_PROTOCOL_MISMATCH => Get();

        public static string SESSION_ENDED_TITLE => Get();

        public static string SESSION_PROVISION_CONNECTING => Get();

        public static string SESSION_PROVISION_TITLE => Get();

        public static string SESSION_START_FAILED => Get();

        /// <summary>
        /// A read during SetLocale sees either the old or the new dictionary, since SetLocale
        /// replaces the whole reference rather than editing it.
        /// </summary>
        public static string SIGN_IN_AGAIN => Get();

        public static string SIGN_IN_CANCELLED => Get();

        public static string SIGN_IN_DEVICE_NOT_ENROLLED => Get();

        public static string SIGN_IN_FAILED => Get();

        public static string SIGN_IN_HELPER_FAILED => Get();

        public static string SIGN_IN_NO_METHOD => Get();

        public static string SIGN_IN_PAGE_LOAD_FAILED => Get();

        public static string SIGN_IN_PAGE_TIMED_OUT => Get();

        public static string SIGN_IN_PREPARING => Get();

        public static string SIGN_IN_RECONNECTING => Get();

        public static string SIGN_IN_REFUSED => Get();

        public static string SIGN_IN_REGISTRATION_UNKNOWN => Get();

        public static string SIGN_IN_SERVICE_UNAVAILABLE => Get();

        public static string SIGN_IN_WITH_DEVICE => Get();

        public static string SMART_CARD_PIN_PROMPT => Get();

        public static string SSO_CONTINUE_SIGN_IN_BUTTON => Get();

        public static string SSO_SIGN_IN_DESCRIPTION => Get();

        public static string SSO_SIGN_IN_WARNING => Get();

        public static string STREAMING_SETTINGS_DIALOG_TITLE => Get();

        public static string SWITCHED_TO_RUNNING_MODE => Get();

        public static string SWITCHING_TO_RUNNING_MODE => Get();

        public static string SWITCHING_YOUR_RUNNING_MODE => Get();

        public static string SWITCH_RUNNING_MODE_DIALOG_TITLE => Get();

        /// <summary>
        /// A key present in the current language file is returned even when English has a different
        /// text; English is consulted only when the key is absent.
        /// </summary>
        public static string TERMS_LINK => Get();

        public static string WORKSPACE_INFO => Get();

        /// <summary>
        /// Only these WORKSPACE_STATE_ keys have properties; a state without one can still be
        /// looked up by passing its key to Get.
        /// </summary>
        public static string WORKSPACE_STATE_AVAILABLE => Get();

        public static string WORKSPACE_STATE_MODIFYING => Get();

        public static string WORKSPACE_STATE_REBOOTING => Get();

        public static string WORKSPACE_STATE_REBUILDING => Get();

        public static string WORKSPACE_STATE_UNHEALTHY => Get();

        /// <summary>
        /// An explicit argument overrides the caller's name, so Get("LEARN_MORE") equals
        /// LEARN_MORE. Called directly with no argument, the key is the calling member's name; a
        /// null key returns null, because GetString echoes the key it was given.
        /// </summary>
        public static string Get([CallerMemberName] string key = null) => LocalizationManager.GetString(key);
    }
}
