/*
 * Holds a hero ID that starts at -1 and the list of heroes owned, each with a new-hero flag.
 */
using System.Collections.Generic;

public class DYHeroInfo
{
    public int HeroId;
    public int NewHero; //是否是新英雄
}

public class DYHeroDTO : DYBaseDTO
{
    public int HeroId;//卡牌ID
    public List<DYHeroInfo> ExistsHero;//存在的英雄

    public  DYHeroDTO()
    {
        HeroId = -1;
        ExistsHero = new List<DYHeroInfo>();
    }
}
