/*
 * Reads the process command line once and applies the switches it recognises. -loglevel sets the
 * global log level, -server overrides HostParams.InitialRESTUri, and -joinfriend parses a connect
 * string into a pending join request stored statically on MainMenuStartCommand. Each switch takes
 * the next argument as its value. Anything else, including the executable path that usually comes
 * first, is logged as unhandled.
 */
using System;
using System.Linq;
using IxroNix;
using Twitch;
using Twitch.Client.Shared.Signals;

public class ParseArgumentsCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public HostParams HostParams { get; set; }

    public override void Execute()
    {
        var args = System.Environment.GetCommandLineArgs();
        // Aggregate throws on an empty sequence, hence the length check; the log shows all
        // arguments joined by single spaces.
        UnityEngine.Debug.LogFormat("Full commandline: {0}", args.Length > 0 ? args.Aggregate((a, b) => a + " " + b) : string.Empty);

        for (int i = 0; i < args.Length; i++)
        {
            var arg = args[i];
            // Switch names are matched case-insensitively, so -LogLevel and -loglevel behave
            // alike; values keep their case.
            switch (arg.ToLowerInvariant())
            {
                case "-loglevel":
                    // Advancing i here makes the loop skip the value, so args "-server", "host"
                    // set the host and never log "host" as unhandled.
                    i++;
                    var lvl = i < args.Length ? args[i] : null;
                    if (!string.IsNullOrEmpty(lvl))
                    {
                        try
                        {
                            // Enum.Parse with ignoreCase true accepts any casing of a level name
                            // and also numeric strings; anything else throws and is only logged.
                            UtilityTG.LogObject.LogLevel = (UtilityTG.LogObject.Level)Enum.Parse(typeof(UtilityTG.LogObject.Level), lvl, true);
                        }
                        catch (Exception)
                        {
                            UnityEngine.Debug.LogErrorFormat("Got commandline '-loglevel' but failed to parse '{0}' as level", lvl);
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Got commandline '-loglevel' but empty or missing following argument; ignoring");
                    }
                    break;
                case "-server":
                    i++;
                    var host = i < args.Length ? args[i] : null;
                    if (!string.IsNullOrEmpty(host))
                    {
                        UnityEngine.Debug.LogFormat("Got commandline server host '{0}'", host);
                        this.HostParams.InitialRESTUri = host;
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Got commandline '-server' switch but empty or missing following argument; ignoring");
                    }
                    break;
                case "-joinfriend":
                    i++;
                    var connstr = i < args.Length ? args[i] : null;
                    if (!string.IsNullOrEmpty(connstr))
                    {
                        System.Guid guid, gm;
                        string server;
                        // If the connect string does not parse, nothing is logged or stored and
                        // parsing continues with the next argument.
                        if (HomeServerManager.GetParamsFromJoinFriendRichPresenceConnectString(connstr, out server, out gm, out guid))
                        {
                            UnityEngine.Debug.LogFormat("Got -joinfriend, server={0} session={1} friend={2}", server, guid, gm);
                            MainMenuStartCommand.pendingJoinFriendRequest = new JoinFriendSignalStruct(gm, server, guid);
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Got commandline '-joinfriend' switch but empty or missing following argument; ignoring");
                    }
                    break;
                default:
                    UnityEngine.Debug.LogWarningFormat("Unhandled commandline '{0}'", arg);
                    break;
            }
        }
    }
}
