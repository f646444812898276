/*
 * Builds a platform core from the command-line arguments, asks it for each module kind, and prints
 * each kind's count followed by each item's code and name, or the error the core reports.
 * Platform, mode and language fall back to SDP101, Online and zh_CN when they are not given. Each
 * request runs inside Try, so an exception from a core that does not offer a kind prints one line
 * and the run goes on. The equipment list is kept so that a last request can ask for the language
 * packages of those equipments at their online versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VLabInterface;
using VLabPlatform;
using WebRequestMRCore;

// Lists every kind of module that a core gives.
// Usage: Example <service config path> <resource path> [SDP101|Module101] [Online|Offline|Local] [language]
if (args.Length < 2)
{
    Console.Error.WriteLine("usage: Example <service config path> <resource path> [platform] [mode] [language]");
    return 2;
}
// Enum.Parse is case-sensitive here and throws on a name that is not a member, which ends the
// program before any request is made.
ServicePlatform platform = args.Length > 2 ? Enum.Parse<ServicePlatform>(args[2]) : ServicePlatform.SDP101;
RunTimeMode mode = args.Length > 3 ? Enum.Parse<RunTimeMode>(args[3]) : RunTimeMode.Online;
string language = args.Length > 4 ? args[4] : "zh_CN";
PlatCoreConfig config = new PlatCoreConfig(args[0], args[1], null, null, language, platform, mode);
IVLabPlatformCore core = VLabPlatformFactory.CreateCore(new WebRquestMrCore(), config);

// A null collection prints a count of 0 and no item lines instead of throwing.
void Print<T>(string kind, ICollection<T> items, Func<T, string> code, Func<T, string> name)
{
    Console.WriteLine("{0}: {1}", kind, items == null ? 0 : items.Count);
    foreach (T item in items ?? new List<T>())
    {
        Console.WriteLine("  {0}  {1}", code(item), name(item));
    }
}

void Error(ErrorInfo error)
{
    Console.WriteLine("  error {0}: {1}", error.Code, error.Message);
}

void Try(string kind, Action request)
{
    try
    {
        request();
    }
    catch (Exception e)
    {
        Console.WriteLine("{0}: not offered ({1})", kind, e.Message);
    }
}

ICollection<ModuleEquipmentData> equipments = null;
// The answer callback also stores the list in equipments, which the language-package step below
// depends on.
Try("equipments", () => core.RequestAllEquipments(null, null, 10, 0, (ok, list) => Print("equipments", equipments = list, e => e.Code, e => e.Name), Error));
Try("components", () => core.RequestAllComponents(null, 10, 0, (ok, list) => Print("components", list, c => c.Code, c => c.Name), Error));
Try("drugs", () => core.RequestAllDrugs(null, null, 10, 0, (ok, list) => Print("drugs", list, d => d.Code, d => d.Name), Error));
Try("installations", () => core.RequestAllInstallations(null, null, 10, 0, (ok, list) => Print("installations", list, i => i.Code, i => i.Name), Error));
Try("configs", () => core.RequestAllConfigs(10, 0, (ok, list) => Print("configs", list, c => c.Code, c => c.Name), Error));
Try("resources", () => core.RequestAllResources(null, 10, 0, (ok, list) => Print("resources", list, r => r.Code, r => r.Name), Error));
// This step runs only if the equipment callback has already stored a non-empty list by this point;
// otherwise it is skipped silently.
if (equipments != null && equipments.Count > 0)
{
    // Each equipment becomes one item holding its code and its online version.
    List<LanguageResItem> items = equipments.Select(e => new LanguageResItem(e.Code, e.OnlineVersion)).ToList();
    Try("language packages", () => core.RequestLanguagePkgs(items, 10, 0, (ok, list) => Print("language packages", list, p => p.Code, p => p.LanguageCode), Error));
}
return 0;
