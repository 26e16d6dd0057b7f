/*
 * Namespaces do fornecedor que o código importa sem usar nada deles (Draberix.Models, e os da tela
 * do Excel: Class.FileIO, Collections, Func...): cada um precisa de um tipo para que o "using" resolva.
 */
namespace Draberix.Models { public static class ModelsNamespace { } }
namespace Draberix.Solus.Securit { public static class SecuritNamespace { } }
namespace Controls.Componentes { public static class ComponentesNamespace { } }
namespace Draberix.Class.FileIO { public static class FileIONamespace { } }
namespace Draberix.Class.Excel { public static class ExcelNamespace { } }
namespace Draberix.Collections { public static class CollectionsNamespace { } }
namespace Draberix.Enumerators { public static class EnumeratorsNamespace { } }
namespace Draberix.Func { public static class FuncNamespace { } }
namespace Draberix.Solus.Hist { public static class HistNamespace { } }
namespace Draberix.Solus.Vistorias { public static class VistoriasNamespace { } }
namespace Draberix.Sql_Assistant.Table { public static class TableNamespace { } }
namespace Draberix.Sql_Assistant.Business { public static class BusinessNamespace { } }
