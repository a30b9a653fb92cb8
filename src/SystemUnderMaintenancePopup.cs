/// <summary>
/// Maintenance notice shown at launch with the title and text of the remote config; its button
/// gives result 1 to the caller.
/// </summary>
public class SystemUnderMaintenancePopup : GenericPopup
{
}
