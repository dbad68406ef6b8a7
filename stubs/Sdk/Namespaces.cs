// Stand-in for namespaces of the maker's libraries that the game names only in `using` directives; a namespace
// exists only with a type in it, so each holds one unused internal type.
namespace ApiProtocol.model { internal static class NsApiProtocolModel { } }
namespace CsProtocol { internal static class NsCsProtocol { } }
namespace AgeOfSolitaireCommon.Tables.Entity { internal static class NsTablesEntity { } }
namespace ValueType { internal static class NsValueType { } }
namespace TileConst { internal static class NsTileConst { } }
namespace StageConst { internal static class NsStageConst { } }
namespace ProductConst { internal static class NsProductConst { } }
namespace ClassType { internal static class NsClassType { } }
namespace CardConst { internal static class NsCardConst { } }
namespace CalmevikEnums { internal static class NsCalmevikEnums { } }
namespace CallbackDefs { internal static class NsCallbackDefs { } }
