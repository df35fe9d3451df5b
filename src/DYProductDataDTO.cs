/*
 * Maps product ids, as strings, to records holding an id and Times. The id constructor sets Times
 * to zero, and the parameterless one leaves both fields at zero.
 */
using System.Collections.Generic;

public class DYProductDataDTO : DYBaseDTO
{
    public Dictionary<string, DYProductItemDTO> ProductDataDic;
    public DYProductDataDTO()
	{
        ProductDataDic = new Dictionary<string, DYProductItemDTO>();
	}
}

public class DYProductItemDTO
{
    public int ProductId;
    public int Times;

    public DYProductItemDTO()
    {
    }

    public DYProductItemDTO(int productId)
    {
        ProductId = productId;
        Times = 0;
    }

}
