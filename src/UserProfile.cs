using System.Collections.Generic;
using GameSparks.Core;
using Mango;

// The signed-in player: server script data, wallet, login tables and the last CARD_DATA list.
public class UserProfile
{
    public UserScriptData _UserScriptData;
    public UserWallet _UserWallet;
    public UserLoginData _UserLoginData;
    public List<GSData> cardSetDataRef;
}
