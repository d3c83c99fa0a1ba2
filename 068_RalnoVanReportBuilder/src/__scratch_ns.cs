namespace RalnoVan.Cloud.Sdk.Enum { class __X1 {} }
namespace RalnoVan.ReportBuilder.Extension { class __X2 {} }
namespace RalnoVan.ReportBuilder.Model { class __X3 {} }
namespace RalnoVan.Utilities { class __X4 {} }
namespace RalnoVan.ReportBuilder.View { class ReportBuilderView : System.Windows.Forms.UserControl {} }
