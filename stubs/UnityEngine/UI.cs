// Stand-in for Unity's UI namespace (UnityEngine.UI): UserData.cs and jParseManager.cs import it
// and use nothing from it.
namespace UnityEngine.UI { static class ImportedNamespace { } }
