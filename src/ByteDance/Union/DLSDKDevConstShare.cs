/*
 * Enums shared with the SDK layer: reward-ad placement scenes, anti-addiction limit kinds, editor
 * components and platforms, and the result of a sensitive-word check.
 */
namespace ByteDance.Union
{
    /// <summary>
    /// Entries have no explicit values, so they are numbered from 0 in order. Inserting one in the
    /// middle renumbers every entry after it.
    /// </summary>
    public enum LGRitScenesType
    {
        CUSTOMIZE_SCENES,                // 用于多个广告位通用类型

        HOME_OPEN_BONUS,                 // 首次开启，奖励翻倍，主页
        HOME_SVIP_BONUS,                 // 购买SVIP，资源奖励加成，主页
        HOME_GET_PROPS,                  // 获取道具，每日限次，主页
        HOME_TRY_PROPS,                  // 试用道具5分钟，每日限次，主页
        HOME_GET_BONUS,                  // 获取（非新年场景）福利功能，奖励翻倍，主页
        HOME_GIFT_BONUS,                 // 获取礼包奖励翻倍，主页

        GAME_START_BONUS,                // 获得开局奖励翻倍，游戏场景
        GAME_REDUCE_WAITING,             // 跳过等待，游戏场景
        GAME_MORE_KLLKRTUNITIES,         // 获取额外杀戮机会，游戏场景-要调用GetProRewardRetOnlyAwarded
        GAME_FINISH_REWARDS,             // 结束获取一次随机奖励，游戏场景-要调用GetProRewardRetOnlyAwarded
        GAME_GIFT_BONUS,                 // 结语，礼物气泡，游戏场景
    }

    /// <summary>
    /// None is 0, so a default value of this enum means no limit type is set.
    /// </summary>
    public enum LGAntiAddictionLimitType
    {
        None,
        TeenagerOnlineTimeLimit,
        TeenagerInLimitDuration,
        GuestRecreate,
        GuestExperienceTimeLimit,
        PreReminder,
    }
    

    public enum LGEditorComponentType
    {
        Core,
        AdParams,
        AdNet,
        Account,
        Push,
        DevKit,
        GamePlatform,
        Build,
        BuildPush,
    }

    public enum LGEditorPlatformType
    {
        Android,
        iOS,
        Editor,
    }

    /// <summary>
    /// Numbering starts at 1, so a default 0 value matches none of the three results.
    /// </summary>
    public enum SensitiveWordsEnum
    {
        PASS = 1,     // 审核通过
        REJIECT = 2,  // 审核拒绝
        UNKNOW = 3    // 无法进行判断
    }
}
