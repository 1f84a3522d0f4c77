/*
 * Loads localized text into a shared string table keyed by the LocStrings enum, and writes
 * translated values into the game's raw definition data. LoadLocData fetches a JSON asset named
 * after the locale. Its "GameText" section fills the string table through ApplyLocStringData,
 * which first seeds hard-coded loading-screen strings via SetupInitialData. Every other section is
 * matched by reflection to a field of GameDataManager.RawGameData: items get their string
 * properties overwritten, or string lists are replaced. GlobalGameData is then initialized and
 * either the finish or the error callback runs. GetDisconnectMessage turns network disconnect
 * codes and reasons into strings from the same table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Twitch;
using UnityEngine;
using DataContracts = Twitch.DataContracts;

/// <summary>
/// All state is static and shared by every caller. LoadLocData also edits the objects held by
/// GameDataManager.RawGameData in place, so its effects reach beyond this class.
/// </summary>
public static class LocDataManager
{

    /// <summary>
    /// LoadLocData lower-cases this only to build the asset name, and overwrites it only when a
    /// locfile is passed. SetupInitialData switches on it exactly as stored, so a value such as
    /// "RU" set elsewhere loads the "ru" asset but gets the English loading-screen strings.
    /// </summary>
    public static string Locale = "en";
    public static readonly string DefaultLocale = "en";


    /// <summary>
    /// When true, SetString wraps every stored value in tildes, e.g. "Error" becomes "~Error~". It
    /// affects only values set after it is turned on.
    /// </summary>
    public static bool TestingMode = false;

    /// <summary>
    /// Holds the string table that GetString and FormatString read and SetString writes, indexed by
    /// the integer value of each LocStrings member.
    /// </summary>
    public static LocalizationData Data = new LocalizationData();

    /// <summary>
    /// Before SetupInitialData or LoadLocData has run, this returns whatever Data holds by default.
    /// </summary>
    public static string GetString(LocStrings locString)
    {
        return Data.GetString(locString);
    }


    /// <summary>
    /// Arguments fill the placeholders of the stored string, e.g. LoadScreenTextUpdateDetail
    /// expects three values for {0}, {1} and {2}.
    /// </summary>
    public static string FormatString(LocStrings locString, params object[] args)
    {
        return Data.FormatString(locString, args);
    }

    /// <summary>
    /// The load is asynchronous through AssetManager. onErrorCallback is passed on for asset load
    /// failures and is also called here when game data initialization reports errors. Example:
    /// locfile "RU" sets Locale to "ru" and loads "gamedataloc-ru"; with no locfile, Locale is left
    /// as it is and only its lower-cased copy names the asset.
    /// </summary>
    public static void LoadLocData(Action onFinishedCallback, Action onErrorCallback, string locfile = null)
    {
        string currentlocale = Locale.ToLower();
        string assetName = "gamedataloc-" + currentlocale;
        if (locfile != null)
        {
            Locale = locfile.ToLower();
            assetName = "gamedataloc-" + Locale;
        }
        // The asset is three levels deep: section name, then record key, then field or language
        // name mapped to a string.
        AssetManager.LoadAssetFileAsJsonObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(assetName, (assetFileName, assetData) =>
        {


            // The asset must contain a "GameText" section; indexing throws if it is absent, before
            // any other section is processed. This runs first, so the asset's entries override the
            // defaults that SetupInitialData writes for the same keys.
            ApplyLocStringData(assetData["GameText"]);

            // Each top-level section name must equal a public field name on RawGameData.
            // "GameText" itself is also looked up here and only logs a warning if no such field
            // exists.
            Type rawGameDataType = typeof(RawGameData);
            foreach (var kvp in assetData)
            {
                //get member field with kvp.key name on RawGameData
                FieldInfo fieldInfo = rawGameDataType.GetField(kvp.Key);
                if (fieldInfo != null)
                {
                    // The collection already held by RawGameData is read, and its items are edited
                    // in place; only string lists are replaced wholesale.
                    object fieldValue = fieldInfo.GetValue(GameDataManager.RawGameData);

                    //figure out the type it is and the item type (if list/dict)
                    Type fieldType = fieldValue.GetType();
                    Type itemType = null;

                    // Non-generic fields leave itemType null and are skipped below with a warning.
                    if (fieldType.IsGenericType)
                    {
                        try
                        {
                            var types = fieldType.GetGenericArguments();
                            // The last type argument is taken as the item type: Dictionary<TKey,
                            // TValue> gives TValue and List<T> gives T. Three or more arguments
                            // leave itemType null.
                            if (types.Count() == 2)
                            {
                                itemType = types[1];

                            }
                            else if (types.Count() == 1)
                            {
                                itemType = types[0];
                            }

                            // For dictionaries, iteration switches to the Values collection, so
                            // each item is the definition object and not a KeyValuePair.
                            if (fieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                            {
                                PropertyInfo prop = fieldType.GetProperty("Values");
                                fieldValue = prop.GetValue(fieldValue, new object[] { });
                            }
                        }
                        catch (Exception ex)
                        {
                            // If this catch is reached, itemType keeps whatever was assigned
                            // before the exception, possibly null.
                            Debug.LogError("Trying to get  itemtype " + ex.Message);
                        }
                    }

                    //if it's a list of strings, we add in the loc values as is and know it's properly localized
                    //the format is "en":{"0":"thing1", "1":"thing2",...
                    //which is converted to a lookup dictionary of long lists
                    if (itemType == null)
                    {
                        Debug.LogWarning("Couldn't determine collection item type for " + kvp.Key);
                        continue;
                    }

                    if (itemType != typeof(string))
                    {

                        //find string based Id member
                        PropertyInfo prop = itemType.FindIdProperty();
                        if (prop == null)
                        {
                            continue;
                        }

                        // This cast assumes the field holds an enumerable collection.
                        IEnumerable itemTypeList = (IEnumerable)fieldValue;
                        foreach (object item in itemTypeList)
                        {
                            //this will iterate list and try to apply localization by matching string Ids
                            try
                            {
                                // The id is looked up by its ToString form, so a numeric id 42
                                // matches the record key "42".
                                object id = prop.GetValue(item, null);
                                if (id == null)
                                {
                                    Debug.LogError("Id was null");
                                    continue;
                                }

                                Dictionary<string, string> record = null;
                                // Items with no record in the section keep their existing values.
                                if (kvp.Value.TryGetValue(id.ToString(), out record))
                                {
                                    ApplyLocalizationData(item, itemType, record);
                                }

                                // Weapons also carry nested nodes and mods whose text lives in
                                // separate "WeaponNodes" and "WeaponMods" sections. These are
                                // processed for every weapon, even one without a record of its
                                // own. A missing section throws, is caught below, and skips the
                                // rest of that weapon.
                                if (itemType == typeof(WeaponDefinition))
                                {
                                    WeaponDefinition weapDef = item as WeaponDefinition;

                                    var weapNodeData = assetData["WeaponNodes"];
                                    foreach (KeyValuePair<short, WeaponNodeDefinition> node in weapDef.Nodes)
                                    {
                                        Dictionary<string, string> nodeRecord = null;
                                        // Nodes are matched by CompositeId, not by their short
                                        // dictionary key.
                                        if (weapNodeData.TryGetValue(node.Value.CompositeId, out nodeRecord))
                                        {
                                            ApplyLocalizationData(node.Value, typeof(WeaponNodeDefinition), nodeRecord);
                                        }
                                    }

                                    var weapModData = assetData["WeaponMods"];
                                    foreach (KeyValuePair<string, WeaponModDefinition> nodeMod in weapDef.Mods)
                                    {
                                        Dictionary<string, string> nodeRecord = null;
                                        // Mods are matched by the Id read through
                                        // MarketplaceItemDefinition, not by their dictionary key.
                                        if (weapModData.TryGetValue(((MarketplaceItemDefinition)nodeMod.Value).Id, out nodeRecord))
                                        {
                                            ApplyLocalizationData(nodeMod.Value, typeof(WeaponModDefinition), nodeRecord);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one item is logged and the loop continues with the
                                // next.
                                Debug.LogError("Error applying record for type " + itemType.ToString() + " Exception " + ex.Message);
                            }
                        }
                    }
                    else if (itemType == typeof(string))
                    {
                        //need to: fieldinfo.SetValue(GameDataManager.RawGameData, assetValue), but cast that assetvalue to List<string>
                        var listToPopulate = new List<string>();
                        // Every inner value is appended in enumeration order and the inner keys
                        // are not used. Example: {"en":{"0":"a","1":"b"}} yields ["a","b"].
                        foreach (var value in kvp.Value.Values)
                        {
                            foreach (string locString in value.Values)
                            {
                                listToPopulate.Add(locString);
                            }
                        }
                        // The field is replaced by a new list instead of being edited, so earlier
                        // references to the old list keep the old contents.
                        fieldInfo.SetValue(GameDataManager.RawGameData, listToPopulate);

                    }




                }
                else
                {
                    Debug.LogWarning("Couldn't find member field " + kvp.Key + " on rawgamedata");
                }
            }
            // The definitions are built only after every section has been applied. Each reported
            // error logs its message, plus the exception when one is present.
            GlobalGameData.Initialize(GameDataManager.RawGameData, null, (msg, ex) =>
            {
                Debug.LogError(msg);
                if (ex != null)
                {
                    Debug.LogError(ex);
                }
            });

            // ErrorCount alone decides which callback runs; both are null-checked, so either may
            // be omitted.
            if (GlobalGameData.ErrorCount > 0)
            {
                Debug.LogError("Failed to initialize game data");
                if (onErrorCallback != null)
                {
                    onErrorCallback();
                }
            }
            else
            {
                if (onFinishedCallback != null)
                {
                    onFinishedCallback();
                }
            }


        }, onErrorCallback);
    }

    private static void OnBetaAssetLoadad(string assetName, string content)
    {
    }

    /// <summary>
    /// Iterates all the Locstring values in a dictionary, and and translates those string values
    /// from the dictionary into the LocString entries
    /// </summary>
    /// <param name="locStringData">The translated LocStrings string data dictionary</param>
    private static void ApplyLocStringData(Dictionary<string, Dictionary<string, string>> locStringData)
    {
        // Seeding first gives the loading-screen keys a value even when GameText lacks them;
        // entries parsed below then overwrite those keys.
        SetupInitialData();
        foreach (var kvp in locStringData)
        {
            try
            {
                //kvp.key is the LocString string key matching our code. kvp.value is the translated string lookup table(a dictionary of language to translated string).
                //parse the enum name from the key and take the first translated value
                SetString((LocStrings)Enum.Parse(typeof(LocStrings), kvp.Key), kvp.Value.Values.First());
            }
            catch (Exception)
            {

            }



        }
    }

    /// <summary>
    /// Iterate through the key/value pairs of corresponding localized values dictionary, matching it on the referenced object.
    /// </summary>
    /// <param name="item">Instance data</param>
    /// <param name="itemType">Type of instance data</param>
    /// <param name="record">Dictionary containing key (property name) and value (translated string value)</param>
    private static void ApplyLocalizationData(object item, Type itemType, Dictionary<string, string> record)
    {
        // An exception in this outer try stops the remaining fields of the record, not just the
        // current one.
        try
        {
            //get the dictionary object of the property name/translated string to be applied to itemtype/item
            foreach (var fieldValPair in record)
            {
                string fieldVal = fieldValPair.Value;
                PropertyInfo propInfo = itemType.GetProperty(fieldValPair.Key);
                // List<string> properties take a comma-separated value with empty entries dropped
                // and no trimming, e.g. "a,,b" gives ["a","b"] and "a, b" gives ["a"," b"].
                if (propInfo != null && propInfo.PropertyType == typeof(List<string>))
                {
                    try
                    {
                        List<String> sl = fieldVal.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                        propInfo.SetValue(item, sl, null);
                    }
                    catch (Exception)
                    {
                        Debug.LogError("error setting list<string> " + itemType.ToString());
                    }


                }
                else if (propInfo != null && fieldValPair.Value.GetType() == propInfo.PropertyType)
                {
                    propInfo.SetValue(item, fieldVal, null);

                }

            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Error applying localization data for type " + itemType.ToString() + " item type of " + item.GetType() + " Exception " + ex.Message);
        }


    }

    /// <summary>
    /// Converts the enum to its integer index into Data.Strings.
    /// </summary>
    private static void SetString(LocStrings key, string value)
    {
        SetString((int)key, value);
    }

    private static void SetString(int key, string value)
    {
        if (TestingMode)
        {
            // The tildes are added before newline conversion, so they surround the whole text,
            // including any line breaks.
            value = "~" + value + "~";
        }
        // Turns the two-character sequence backslash-n into a real newline, e.g. "A\\nB" is stored
        // as two lines. Existing entries are overwritten.
        Data.Strings[key] = value.Replace("\\n", "\n");

    }

    /// <summary>
    /// Checks run in order: the code switch, then extraReason, then extraConnectionReason, then the
    /// all-empty case, and finally the unknown message. Each stage is reached only if the one
    /// before matched nothing.
    /// </summary>
    public static string GetDisconnectMessage(DataContracts.DisconnectReasonCode code, string extraInfo = null, TwitchClient.DisconnectReason? extraReason = null, TwitchClient.ConnectionFailureReason? extraConnectionReason = null)
    {
        switch (code)
        {
            // Server migration shows the general disconnected-from-server text.
            case DataContracts.DisconnectReasonCode.GameServerMigration:
                return GetString(LocStrings.DisconnectedFromServer);
            case DataContracts.DisconnectReasonCode.DisconnectedByServer:
                return GetString(LocStrings.DisconnectReason_DisconnectByServer);
            case DataContracts.DisconnectReasonCode.LobbyShutdown:
                return GetString(LocStrings.DisconnectReason_LobbyEnded);
            case DataContracts.DisconnectReasonCode.MatchmakingPlayerKicked:
                return GetString(LocStrings.DisconnectReason_PlayerKicked);
            case DataContracts.DisconnectReasonCode.MatchmakingPlayerBanned:
                return GetString(LocStrings.DisconnectReason_PlayerBanned);
            // Both timeout variants share one message, whether or not reconnect is allowed.
            case DataContracts.DisconnectReasonCode.MatchmakingPlayerTimeoutReconnectAllowed:
            case DataContracts.DisconnectReasonCode.MatchmakingPlayerTimeoutReconnectNotAllowed:
                return GetString(LocStrings.DisconnectReason_PlayerTimedOut);
            case DataContracts.DisconnectReasonCode.MatchmakingFailedLoadCertificate:
                return GetString(LocStrings.DisconnectReason_CouldNotLoadCertificate);
            case DataContracts.DisconnectReasonCode.MatchmakingFailedHandshake:
                return GetString(LocStrings.DisconnectReason_ConnectionInvalidPleaseTryAgain);
            case DataContracts.DisconnectReasonCode.MatchmakingFailedWrongSlot:
                return GetString(LocStrings.DisconnectReason_InvalidSlotReserved);
            case DataContracts.DisconnectReasonCode.MatchmakingFailedUserLimit:
                return GetString(LocStrings.DisconnectReason_ServerPlayerLimitReached);
            case DataContracts.DisconnectReasonCode.MatchmakingEntitlementRequired:
                {
                    string skuid = null;
                    string description = null;
                    if (!string.IsNullOrEmpty(extraInfo))
                    {
                        // extraInfo is split at its last ';', so the description may itself
                        // contain semicolons: "Pack;Extra;123" gives description "Pack;Extra" and
                        // skuid "123". Text with no ';' is all description.
                        int separatorIndex = extraInfo.LastIndexOf(';');
                        if (separatorIndex >= 0)
                        {
                            skuid = extraInfo.Substring(separatorIndex + 1);
                            description = extraInfo.Substring(0, separatorIndex);
                        }
                        else
                        {
                            description = extraInfo;
                        }
                    }
                    // An empty description, e.g. from extraInfo ";123", selects the
                    // RequiredEntitlement_NoDescription string instead.
                    if (!string.IsNullOrEmpty(description))
                    {
                        return FormatString(LocStrings.RequiredEntitlement, description);
                    }
                    return FormatString(LocStrings.RequiredEntitlement_NoDescription, description);
                }
            case DataContracts.DisconnectReasonCode.MatchmakingFailedServerBusy:
                return GetString(LocStrings.DisconnectReason_ServerBusyTryLater);
            case DataContracts.DisconnectReasonCode.MatchmakingEntitlementError:
                return GetString(LocStrings.DisconnectReason_EntitlementError);
            case DataContracts.DisconnectReasonCode.MatchmakingEntitlementClient:
                return GetString(LocStrings.DisconnectReason_ClientsNotEntitled);
            case DataContracts.DisconnectReasonCode.MatchmakingEntitlementServer:
                return GetString(LocStrings.DisconnectReason_ServerNotEntitled);
            case DataContracts.DisconnectReasonCode.MatchmakingEntitlementCacheTagMismatch:
                {
                    // extraInfo is passed through unchanged and may be null.
                    return FormatString(LocStrings.DisconnectReason_EntitlementMismatch, extraInfo);
                }
            case DataContracts.DisconnectReasonCode.HostSettingsCouldNotMatch:
                return GetString(LocStrings.DisconnectReason_HostSettingsCouldNotMatch);

        }

        // Reached only when the code matched no case above; extraReason values not listed fall
        // through to the next check.
        if (extraReason.HasValue)
        {
            switch (extraReason.Value)
            {
                case TwitchClient.DisconnectReason.UserDisconnect:
                    return GetString(LocStrings.DisconnectReason_UserDisconnect);
                case TwitchClient.DisconnectReason.Exception:
                    return GetString(LocStrings.DisconnectReason_Exception);
                case TwitchClient.DisconnectReason.Timeout:
                    return GetString(LocStrings.DisconnectReason_Timeout);
                case TwitchClient.DisconnectReason.DisconnectByServer:
                    return GetString(LocStrings.DisconnectReason_DisconnectByServer);
                case TwitchClient.DisconnectReason.DisconnectByServerLogic:
                    return GetString(LocStrings.DisconnectReason_DisconnectByServerLogic);
                case TwitchClient.DisconnectReason.DisconnectByServerUserLimit:
                    return GetString(LocStrings.DisconnectReason_DisconnectByServerUserLimit);
                case TwitchClient.DisconnectReason.InternalReceiveError:
                    return GetString(LocStrings.DisconnectReason_InternalReceiveError);
            }
        }
        if (extraConnectionReason.HasValue)
        {
            switch (extraConnectionReason.Value)
            {
                case TwitchClient.ConnectionFailureReason.NetworkError:
                    return GetString(LocStrings.DisconnectReason_NetworkError);
                case TwitchClient.ConnectionFailureReason.SecurityError:
                    return GetString(LocStrings.DisconnectReason_SecurityError);
            }
        }

        // A zero code with no extra information at all is reported as a timeout.
        if (code == 0 && string.IsNullOrEmpty(extraInfo) && !extraReason.HasValue && !extraConnectionReason.HasValue)
        {
            return GetString(LocStrings.DisconnectReason_Timeout);
        }

        // Null arguments format as empty text, so a code with only extraInfo "abc" prints the code
        // followed by two empty fields and "abc".
        return FormatString(LocStrings.DisconnectReason_Unknown, string.Format("{0} {1} {2} {3}", code, extraReason, extraConnectionReason, extraInfo));
    }

    /// <summary>
    /// This is the hard-coded data used by the loading screen.
    /// </summary>
    public static void SetupInitialData()
    {
        // The comparison is exact and case-sensitive. "pt" and "br" share one branch, and anything
        // else, including "en", gets English. Each branch sets the same sixteen keys, so switching
        // locale replaces every one of them.
        switch (LocDataManager.Locale)
        {
            case "cn":
                //loaders
                SetString(LocStrings.LoadScreenTextLoading, "读取中...");
                SetString(LocStrings.LoadScreenTextConnect, "开启");
                SetString(LocStrings.LoadScreenTextHostParams, "载入游戏中");
                SetString(LocStrings.LoadScreenTextEnvironmentSettings, "载入游戏中");
                SetString(LocStrings.LoadScreenTextAssetManifest, "载入游戏中");
                SetString(LocStrings.LoadScreenTextUpdate, "载入游戏中");
                // Translations must keep the placeholders {0}, {1} and {2}, since callers format
                // this string with three values; the resource bundle detail string takes one.
                SetString(LocStrings.LoadScreenTextUpdateDetail, "资源下载 ({0}%, {1} of {2})");
                SetString(LocStrings.LoadScreenTextGameData, "载入游戏中");
                SetString(LocStrings.LoadScreenTextLocData, "载入游戏中");
                SetString(LocStrings.LoadScreenTextResourceBundle, "载入游戏中");
                SetString(LocStrings.LoadScreenTextResourceBundleDetail, "资源下载进度:{0}%");
                SetString(LocStrings.LoadScreenTextWordFilter, "载入游戏中");
                SetString(LocStrings.LoadScreenTextNameFilter, "载入游戏中");


                //errors
                SetString(LocStrings.Error, "错误");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsError, "加载失败");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsEmpty, "加载失败");
                break;
            case "ru":
                //loaders
                SetString(LocStrings.LoadScreenTextLoading, "Загрузка...");
                SetString(LocStrings.LoadScreenTextConnect, "Начало работы");
                SetString(LocStrings.LoadScreenTextHostParams, "-need loc-");
                SetString(LocStrings.LoadScreenTextEnvironmentSettings, "Загрузка настроек среды");
                SetString(LocStrings.LoadScreenTextAssetManifest, "Загрузка списка файлов");
                SetString(LocStrings.LoadScreenTextUpdate, "-need loc-");
                SetString(LocStrings.LoadScreenTextUpdateDetail, "Загрузка обновления ({0}%, {1} из {2})");
                SetString(LocStrings.LoadScreenTextGameData, "Загрузка игровых данных");
                SetString(LocStrings.LoadScreenTextLocData, "Загрузка локализации");
                SetString(LocStrings.LoadScreenTextResourceBundle, "-need loc-");
                SetString(LocStrings.LoadScreenTextResourceBundleDetail, "-need loc- {0}%");
                SetString(LocStrings.LoadScreenTextWordFilter, "-need loc-");
                SetString(LocStrings.LoadScreenTextNameFilter, "-need loc-");

                //errors
                SetString(LocStrings.Error, "-need loc-");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsError, "-need loc-");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsEmpty, "-need loc-");
                break;
            case "es":
                //loaders
                SetString(LocStrings.LoadScreenTextLoading, "Cargando...");
                SetString(LocStrings.LoadScreenTextConnect, "Activando");
                SetString(LocStrings.LoadScreenTextHostParams, "-need loc-");
                SetString(LocStrings.LoadScreenTextEnvironmentSettings, "Cargando medidas ambientales");
                SetString(LocStrings.LoadScreenTextAssetManifest, "Cargando lista de activos");
                SetString(LocStrings.LoadScreenTextUpdate, "-need loc-");
                SetString(LocStrings.LoadScreenTextUpdateDetail, "Descargando actualizaciones ({0}%, {1} de {2})");
                SetString(LocStrings.LoadScreenTextGameData, "Cargando datos de juego");
                SetString(LocStrings.LoadScreenTextLocData, "Cargando datos de traducción");
                SetString(LocStrings.LoadScreenTextResourceBundle, "-need loc-");
                SetString(LocStrings.LoadScreenTextResourceBundleDetail, "-need loc- {0}%");
                SetString(LocStrings.LoadScreenTextWordFilter, "-need loc-");
                SetString(LocStrings.LoadScreenTextNameFilter, "-need loc-");

                //errors
                SetString(LocStrings.Error, "-need loc-");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsError, "-need loc-");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsEmpty, "-need loc-");
                break;
            case "pt":
            case "br":
                //loaders
                SetString(LocStrings.LoadScreenTextLoading, "Carregando...");
                SetString(LocStrings.LoadScreenTextConnect, "Iniciando");
                SetString(LocStrings.LoadScreenTextHostParams, "Parâmetros do Host");
                SetString(LocStrings.LoadScreenTextEnvironmentSettings, "Configurações de Ambiente");
                SetString(LocStrings.LoadScreenTextAssetManifest, "Asset Manifest");
                SetString(LocStrings.LoadScreenTextUpdate, "Verificando atualizações");
                SetString(LocStrings.LoadScreenTextUpdateDetail, "Baixando atualizações ({0}%, {1} de {2})");
                SetString(LocStrings.LoadScreenTextGameData, "Dados do Jogo");
                SetString(LocStrings.LoadScreenTextLocData, "Dados de Localização");
                SetString(LocStrings.LoadScreenTextResourceBundle, "Pacote de Recursos");
                SetString(LocStrings.LoadScreenTextResourceBundleDetail, "Baixando Recursos: {0}%");
                SetString(LocStrings.LoadScreenTextWordFilter, "Palavras Filtradas");
                SetString(LocStrings.LoadScreenTextNameFilter, "Nomes Filtrados");

                //errors
                SetString(LocStrings.Error, "Erro");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsError, "Falhou ao carregar configurações de ambiente");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsEmpty, "Configurações de Ambiente Vazias");
                break;
            default:
                //loaders
                SetString(LocStrings.LoadScreenTextLoading, "Loading...");
                SetString(LocStrings.LoadScreenTextConnect, "Starting Up");
                SetString(LocStrings.LoadScreenTextHostParams, "Loading Host Params");
                SetString(LocStrings.LoadScreenTextEnvironmentSettings, "Loading Environment Settings");
                SetString(LocStrings.LoadScreenTextAssetManifest, "Loading Asset Manifest");
                SetString(LocStrings.LoadScreenTextUpdate, "Determining Updates");
                SetString(LocStrings.LoadScreenTextUpdateDetail, "Downloading Update ({0}%, {1} of {2})");
                SetString(LocStrings.LoadScreenTextGameData, "Loading Game Data");
                SetString(LocStrings.LoadScreenTextLocData, "Loading Localization Data");
                SetString(LocStrings.LoadScreenTextResourceBundle, "Locating Resource Bundle");
                SetString(LocStrings.LoadScreenTextResourceBundleDetail, "Downloading Resources: {0}%");
                SetString(LocStrings.LoadScreenTextWordFilter, "Loading Filtered Words");
                SetString(LocStrings.LoadScreenTextNameFilter, "Loading Filtered Names");

                //errors
                SetString(LocStrings.Error, "Error");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsError, "Loading Environment Settings Failed");
                SetString(LocStrings.LoadScreenTextEnvironmentSettingsEmpty, "Environment Settings Empty");
                break;
        }
    }
}
