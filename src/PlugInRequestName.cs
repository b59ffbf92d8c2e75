/*
 * Names the kinds of plug-in request; values run 0 to 6 in declared order.
 */
namespace BrariVan.Core.ServiceManagement
{
	public enum PlugInRequestName
	{
		MailMonitor,
		AuditMonitor,
		DataMaint,
		AuditMerge,
		AssetDiscovery,
		UpdateMonitor,
		AuditServer
	}
}
