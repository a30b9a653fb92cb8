using System;

// One in-app product of the login answer's IAPProducts list.
[Serializable]
public class IAPProduct
{
    public string ProductId;
    public string GoodsCost;
}
