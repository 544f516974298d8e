/*
 * Shared game constants: the player model names, the numbered mission types and a parameterless
 * callback type.
 */
using UnityEngine;

/// <summary>
/// Has only static members and nested types, so it holds no instance state.
/// </summary>
public class GameDefine
{
	// 目前遊戲角色資料的 ModelName
	public static string[] PlayerModelName = new string[]
        {
            "player_1",
            "player_jiChunv",
            "player_DJnan",
            "player_duanQunnv",
            "player_heiRennan",
            "player_heiRennv",
            "player_jiChenv",
            "player_xiaoChou"
        };
    /// <summary>
    /// Each type has an explicit number, and INVALID is 0, so it is also the value of an unset
    /// field of this type.
    /// </summary>
    public enum MISSIONTYPE
    {
        INVALID = 0,    // 沒有任何類別

        // 透過不同次數 Check = 完成所有需求
        OFFLINE_TIMES = 1,              // 遊戲fg後，再開啟遊戲的次數
        CLICK_BOUNCE_TIMES = 2,          // 點擊畫面達到泡泡反彈的次數
        UPGRADE_BOUNCINES_TIMES = 3,     // 升級餅乾糖果彈跳力的次數
        UPGRADE_SPEED_TIMES = 4,        // 升級餅乾糖果彈跳速度的次數
        UPGRADE_STRENGTH_TIMES = 5,        // 升級餅乾糖果彈跳爆發力的次數
        LEVEL_UP_TIMES = 6,                // 升級的次數
        FLY_DISTANCE = 7,       // 重新展現最餀飛行距離

        ///完美的次數
        PERFECT_TIMES = 8,        // 計算 最終飛行距離 - Distance = 大於指定公尺次數

        HIT_TRAMP = 9,   // 經由 物件類型 = 總擊次數
        COLLECT_COINS = 10, // 收集的金幣數量
        DESTROY_CAR = 11,               

        HIT_BUILDING = 12,          
        HIT_ICE = 13,        
        HIT_DESERT = 14,              
        HIT_GRASS = 15,                
        HIT_ROCK = 16,
        HIT_WINDMILL = 17,            
        HIT_BILLBOARD = 18,              
        HIT_WHEEL = 19,      
        HIT_ROCKET = 20,             
        HIT_TRUNK = 21,              
        HIT_BRIDGE = 22,               
        HIT_PYRAMID = 23,    
        HIT_POLE = 24,
        ONCE_HIT_TRAMP = 25,

        PLAY_TIMES = 26,            // 一開始的進遊戲次數

        COMPLETE_TUTORIAL = 27,    // 完成教學
        UNLOCK_CHARACTER = 28,    // 解鎖角色

        /// <summary>
        /// COUNT has no explicit value, so it becomes 29, one past the last type, and can bound
        /// loops or arrays over all types.
        /// </summary>
        COUNT
    }

	// OK button 的委派事件
	public delegate void OnDelegateEvent();

    
}
