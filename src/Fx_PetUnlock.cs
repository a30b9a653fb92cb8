/// <summary>
/// Burst over the pet basket when a pet is unlocked.
/// </summary>
public class Fx_PetUnlock : Generic_Fx
{
}
