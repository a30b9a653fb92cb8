using System;

/// <summary>
/// The "SystemUnderMaintenance" section of the config_System_Maintenance remote value, per
/// platform; only the Android entry is read.
/// </summary>
[Serializable]
public class SystemUnderMaintenancePlatform
{
    public SystemUnderMaintenanceData Android;
}
