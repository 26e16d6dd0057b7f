/*
 * Namespaces do fornecedor que o código importa sem usar nada deles (Draberix.Models) ou cujos
 * stand-ins chegam com a tela do Excel (Dialog, Forms, Controls, Framework, Solus...): cada um
 * precisa de um tipo para que o "using" resolva.
 */
namespace Draberix.Models { public static class ModelsNamespace { } }
namespace Draberix.Dialog { public static class DialogNamespace { } }
namespace Draberix.Forms { public static class FormsNamespace { } }
namespace Draberix.Controls { public static class ControlsNamespace { } }
namespace Draberix.Framework.Core { public static class CoreNamespace { } }
namespace Draberix.Framework.IO { public static class IONamespace { } }
namespace Draberix.Solus { public static class SolusNamespace { } }
namespace Draberix.Solus.Historico { public static class HistoricoNamespace { } }
namespace Draberix.Solus.FindProd { public static class FindProdNamespace { } }
namespace Draberix.Solus.Securit { public static class SecuritNamespace { } }
namespace Controls.Componentes { public static class ComponentesNamespace { } }
