/*
 * Turns game events into analytics calls. A caller passes a CounterEventType and an optional
 * integer, and the static SendEvent picks an event name and builds a new string-to-string
 * dictionary for SpecificCounter.SendEvent. Many branches read TotalLevel and CurrentWorldIndex
 * from GymSceneManager.Instance.saveData at the moment of the call, and the ad branches add the
 * code ID from CustomTTADManager.GetCodeID. The integer means something different per event: a
 * level after an upgrade, a task ID, a success flag, or two numbers packed as a*1000+b. No state
 * is kept between calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The only instance behaviour is Awake. All sending goes through the static SendEvent, so callers
/// need no reference to a CounterManager component.
/// </summary>
public class CounterManager : MonoBehaviour
{
    /// <summary>
    /// Unity runs Awake once when the object becomes active, and before any Start in the same scene
    /// load. SpecificCounter is therefore set up before other scripts' Start methods can send
    /// events. In this file, Initialize is called only here.
    /// </summary>
    private void Awake()
    {
        SpecificCounter.Initialize();
    }
    
    /// <summary>
    /// pParam defaults to 0, so events that ignore it can be sent with the type alone. A type with
    /// no case below sends nothing, because the switch has no default branch. Branches that read
    /// saveData throw NullReferenceException if GymSceneManager.Instance or its saveData is null
    /// when called.
    /// </summary>
    public static void SendEvent(CounterEventType pType, int pParam = 0)
    {
        // Cases fall into families: session and ad-request events, gameplay and upgrade events,
        // then four ad stages (button show, button click, ad show, ad show end). Each stage covers
        // the same ten ad positions. Every case ends in break, so exactly one branch runs per
        // call.
        switch (pType)
        {
            //会话开始
            case CounterEventType.LogIn:
            {
                // Session start reports only the player's total level and current world index.
                // They are converted to strings because every parameter value in these
                // dictionaries is a string.
                string eventName = "gt_log_in";
            
                // A new dictionary is built on each call, so nothing leaks between events.
                // Dictionary.Add throws ArgumentException on a repeated key, so each key may
                // appear only once per branch.
                Dictionary<string, string> param = new Dictionary<string, string>();
            
                param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
            
                SpecificCounter.SendEvent(eventName, param);
                break;
            }
            //请求广告
            case CounterEventType.ADRequest:
            {
                // An ad request always reports a rewarded ad at the general position, with reason
                // general and reason ID 1, whatever triggered it. Only level, world index and
                // code_id vary between calls.
                string eventName = "gt_ad_request";
            
                Dictionary<string, string> param = new Dictionary<string, string>();
            
                param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                param.Add("ad_type","reward");
                param.Add("ad_position","general");
                param.Add("ad_reason","general");
                param.Add("ad_reasonid","1");
                // code_id is fetched from CustomTTADManager on every call, so it reflects whatever
                // that class returns when the event fires.
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                break;
            }
            //推送广告
            case CounterEventType.ADSend:
            {
                // Ad send carries every key of the ad request with the same values. The only
                // addition is ad_code.
                string eventName = "gt_ad_send";
            
                Dictionary<string, string> param = new Dictionary<string, string>();
            
                param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                param.Add("ad_type","reward");
                param.Add("ad_position","general");
                param.Add("ad_reason","general");
                param.Add("ad_reasonid","1");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                // ad_code is read from SpecificCounter at send time. Ad request, button show,
                // button click and show end do not include it; only ad send and ad show do.
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            // This case sends no named event. It passes the world index first and the total level
            // second, both as strings, so this order must match SendCustomerHeader's parameter
            // order.
            case CounterEventType.CustomerHeader:
            {
                SpecificCounter.SendCustomerHeader(GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString(),GymSceneManager.Instance.saveData.TotalLevel.ToString());
                break;
            }
            //开始游泳
            case CounterEventType.SwimStart:
            {
                // Swim start puts TotalLevel under scene_id and CurrentWorldIndex under scene_lev,
                // which is the opposite pairing to the level-up event below. ectype_name swim
                // matches the value sent with gt_end_play when the match completes.
                string eventName = "gt_start_play";
            
                Dictionary<string, string> param = new Dictionary<string, string>();
            
                param.Add("scene_id",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                param.Add("scene_lev",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                param.Add("ectype_name","swim");

                SpecificCounter.SendEvent(eventName, param);
                break;
            }
            //全局升级
            case CounterEventType.TotalLevelUpgrade:
            {
                // scene_lev reads TotalLevel from save data at call time, while scene_aflev is the
                // caller's pParam. They are equal only if the caller stored the new level before
                // sending. get_exp is always 0 and method is always levelup.
                string eventName = "gt_scene_levup";
            
                Dictionary<string, string> param = new Dictionary<string, string>();
            
                param.Add("scene_id",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                param.Add("scene_lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                param.Add("get_exp","0");
                param.Add("method","levelup");
                param.Add("scene_aflev",pParam.ToString());

                SpecificCounter.SendEvent(eventName, param);
                break;
            }
            //游泳比赛完成
            case CounterEventType.SwimMatchComplete:
            {
                {
                    // Match completion sends two events in one call: first the rank under the
                    // shared gt_user_define name, then gt_end_play. Both always go out together
                    // and in this order.
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                
                    // gt_user_define is a shared event name; the key value is what separates swim
                    // rank, customer, manager, task, achievement and facility events.
                    param.Add("key","swim_rank");
                    // pParam packs rank*1000+stars. For example, 3025 gives rank 3 and rank_star
                    // 25. Star counts of 1000 or more spill into the rank. A negative pParam
                    // yields negative parts, because C# integer division and remainder truncate
                    // toward zero.
                    param.Add("rank",(pParam/1000).ToString());
                    param.Add("rank_star",(pParam%1000).ToString());

                    SpecificCounter.SendEvent(eventName, param);
                }
                {
                    // This second event has only ectype_name. It carries no level, world or result
                    // data.
                    string eventName = "gt_end_play";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    
                    param.Add("ectype_name","swim");

                    SpecificCounter.SendEvent(eventName, param);
                }
                break;
            }
            //自定义打点
            case CounterEventType.UpgradeCustomer:
            {
                // Uses the same packing as the swim rank. For example, 12007 gives index 12 and
                // level 7, and the level part is only recoverable when it is below 1000.
                int index = pParam/1000;
                int level = pParam%1000;
                {
                    // This event sends only key, index and level. Unlike the facility upgrades
                    // further down, it includes no total level or world index.
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("key","upgrade_customer");
                    param.Add("index",index.ToString());
                    param.Add("level",level.ToString());


                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            // Here pParam is sent unchanged as the level, with no packing. Values of 1000 and
            // above are reported as given.
            case CounterEventType.UpgradeManager:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("key","upgrade_manager");
                    param.Add("level", pParam.ToString());


                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            // task_id is pParam as-is. If called without an argument, it reports task 0.
            case CounterEventType.MainTask:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("key","main_task");
                    param.Add("task_id", pParam.ToString());


                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            // Achievements reuse the task_id key from main tasks. Only the key value achievement
            // tells the two apart.
            case CounterEventType.Achievement:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("key","achievement");
                    param.Add("task_id", pParam.ToString());


                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            // This branch and the six that follow share one shape: gt_user_define with total
            // level, world index, a key naming the upgrade, and aflev set to pParam. Only the key
            // string differs between them.
            case CounterEventType.AirConditionUpgarde:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    // lev and current_world_index are read from save data at send time, not passed
                    // in. They show the state when the event fires, next to the upgraded level in
                    // aflev.
                    param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                    param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                    param.Add("key","air_condition");
                    // aflev is pParam unchanged. Sending with the default argument reports level
                    // 0.
                    param.Add("aflev",pParam.ToString());

                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            case CounterEventType.BathRoomUpgarde:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                    param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                    // The key value bath_room is what identifies this upgrade in the data; the
                    // event name is the shared gt_user_define.
                    param.Add("key","bath_room");
                    param.Add("aflev",pParam.ToString());

                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            case CounterEventType.EneryDrinkUpgarde:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                    param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                    // The reported key is energy_drink, so analytics data depends on this string,
                    // not on the enum member's name.
                    param.Add("key","energy_drink");
                    param.Add("aflev",pParam.ToString());

                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            case CounterEventType.EquipmentUpgrade:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                    param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                    // Same layout as the other facility branches. Only the equipment key separates
                    // this event from them.
                    param.Add("key","equipment");
                    param.Add("aflev",pParam.ToString());

                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            case CounterEventType.NewComeFrequencyUpgrade:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                    param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                    // new_come_frequency is the key for this upgrade. aflev is again the caller's
                    // pParam.
                    param.Add("key","new_come_frequency");
                    param.Add("aflev",pParam.ToString());

                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            case CounterEventType.SpeedUpgrade:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                    param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                    // The speed key identifies this upgrade. It uses the same lev, world and aflev
                    // keys as its neighbours.
                    param.Add("key","speed");
                    param.Add("aflev",pParam.ToString());

                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            case CounterEventType.TicketUpgrade:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                    param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                    // Note the key is ticket_upgrade, with a suffix the other facility keys do not
                    // have. Queries on this event must match this exact string.
                    param.Add("key","ticket_upgrade");
                    param.Add("aflev",pParam.ToString());

                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            case CounterEventType.WaitLineCapacityUpgrade:
            {
                {
                    string eventName = "gt_user_define";
            
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("lev",GymSceneManager.Instance.saveData.TotalLevel.ToString());
                    param.Add("current_world_index",GymSceneManager.Instance.saveData.CurrentWorldIndex.ToString());
                    // This is the last facility branch. The wait_line_capacity key uses the same
                    // lev, world and aflev layout as the rest.
                    param.Add("key","wait_line_capacity");
                    param.Add("aflev",pParam.ToString());

                    SpecificCounter.SendEvent(eventName, param);
                }
               
                break;
            }
            // Button-show events record that an ad button was displayed. They read nothing from
            // save data and include no ad_code or result: only ad_type, a grouping label, the
            // position and code_id.
            case CounterEventType.ADButtonShow_LevelUpMulti3:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                // ad_position_type is a label shared by several positions. turn_table and gem_plus
                // use one label, double_speed alone uses another, and the remaining seven
                // positions share a third. This grouping is the same in all four ad stages.
                param.Add("ad_position_type","多倍奖励");
		        // The ad_position strings here must match those used by the click, show and
		        // show-end branches with the same suffix, so the four stages of one ad can be
		        // joined by position.
		        param.Add("ad_position","level_up_multi3");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonShow_DoubleGold:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                // double_gold is a button-show position; the click, show and show-end branches for
                // double_gold send this same string.
                param.Add("ad_position","double_gold");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonShow_DoubleExp:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_exp");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonShow_DoubleSpeed:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                // double_speed is the only position with this label, in every stage where it
                // appears.
                param.Add("ad_position_type","加速");
                param.Add("ad_position","double_speed");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonShow_TurnTable:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                // turn_table uses the same label as gem_plus, both here and in the click, show and
                // show-end branches.
                param.Add("ad_position_type","抽奖");
                param.Add("ad_position","turn_table");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonShow_Swim:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                // The swim position belongs to the main grouping label, like double_gold and the
                // other multiplier positions.
                param.Add("ad_position","swim");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonShow_FloatBonus:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","float_bonus");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonShow_OffLineMulti3:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                // offline_multi3 is reported the same way as level_up_multi3, differing only in
                // the position string.
                param.Add("ad_position","offline_multi3");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonShow_DoubleSign:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_sign");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonShow_GemPlus:
            {
                string eventName = "gt_ad_button_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                // gem_plus shares its label with turn_table.
                param.Add("ad_position_type","抽奖");
                param.Add("ad_position","gem_plus");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonClick_DoubleExp:
            {
                // Button-click branches mirror the button-show branches key for key, changing only
                // the event name. Each of the ten click positions also appears among the show
                // positions.
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_exp");
                // No ad_code is added at click time; it first appears in the ad-show branches.
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonClick_DoubleGold:
            {
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_gold");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonClick_DoubleSpeed:
            {
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                // double_speed keeps its own label in the click stage as well.
                param.Add("ad_position_type","加速");
                param.Add("ad_position","double_speed");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonClick_FloatBonus:
            {
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","float_bonus");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonClick_LevelUpMulti3:
            {
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                // The level_up_multi3 click uses the same position string as its show, ad-show and
                // show-end counterparts.
                param.Add("ad_position","level_up_multi3");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonClick_OffLineMulti3:
            {
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","offline_multi3");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonClick_DoubleSign:
            {
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_sign");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonClick_TurnTable:
            {
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                // turn_table keeps the label it shares with gem_plus.
                param.Add("ad_position_type","抽奖");
                param.Add("ad_position","turn_table");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            
            case CounterEventType.ADButtonClick_Swim:
            {
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                // The swim click position matches the swim position in the other three ad stages.
                param.Add("ad_position","swim");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADButtonClick_GemPlus:
            {
                string eventName = "gt_ad_button_click";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","抽奖");
                param.Add("ad_position","gem_plus");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShow_Swim:
            {
                // Ad-show events add ad_code from SpecificCounter, read at the moment the ad is
                // shown. Apart from that, they repeat the show and click layout.
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","swim");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                // ad_code is fetched again on each call, so two shows in a row report whatever
                // SpecificCounter returns each time.
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            
            case CounterEventType.ADShow_DoubleExp:
            {
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_exp");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                // This has the same extra ad_code key as the other ad-show branches; the position
                // is double_exp.
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            
            case CounterEventType.ADShow_DoubleGold:
            {
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_gold");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            
            case CounterEventType.ADShow_DoubleSign:
            {
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_sign");
                // Key order varies nowhere in these branches: type, label, position, code ID, then
                // ad code.
                param.Add("code_id",CustomTTADManager.GetCodeID());
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShow_DoubleSpeed:
            {
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                // double_speed keeps its own label in the ad-show stage too.
                param.Add("ad_position_type","加速");
                param.Add("ad_position","double_speed");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShow_FloatBonus:
            {
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","float_bonus");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShow_GemPlus:
            {
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                // gem_plus again shares its label with turn_table.
                param.Add("ad_position_type","抽奖");
                param.Add("ad_position","gem_plus");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShow_LevelUpMulti3:
            {
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","level_up_multi3");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShow_OffLineMulti3:
            {
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                // offline_multi3 ad-show adds ad_code like every other ad-show branch.
                param.Add("ad_position","offline_multi3");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
         
            case CounterEventType.ADShow_TurnTable:
            {
                string eventName = "gt_ad_show";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                // This is the last ad-show branch; the show-end branches follow.
                param.Add("ad_position_type","抽奖");
                param.Add("ad_position","turn_table");
                param.Add("code_id",CustomTTADManager.GetCodeID());
                param.Add("ad_code", SpecificCounter.GetADCode());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_DoubleGold:
            {
                // Show-end events record how a shown ad finished. They add a result and drop
                // ad_code.
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_gold");
                // Only pParam == 1 reports success. The default 0, or any other value such as 2 or
                // -1, reports fail, so callers must pass exactly 1 for a completed view.
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_LevelUpMulti3:
            {
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","level_up_multi3");
                // This uses the same success test as every show-end branch: pParam must be exactly
                // 1.
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_DoubleExp:
            {
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_exp");
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_DoubleSpeed:
            {
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","加速");
                param.Add("ad_position","double_speed");
                // double_speed show end keeps its label, with the result taken from pParam as
                // elsewhere.
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_FloatBonus:
            {
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","float_bonus");
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_OffLineMulti3:
            {
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","offline_multi3");
                // For offline_multi3, calling with no argument still sends the event, with result
                // fail.
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_DoubleSign:
            {
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","double_sign");
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_TurnTable:
            {
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","抽奖");
                param.Add("ad_position","turn_table");
                // turn_table show end uses the label it shares with gem_plus.
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_GemPlus:
            {
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","抽奖");
                param.Add("ad_position","gem_plus");
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            case CounterEventType.ADShowEnd_Swim:
            {
                string eventName = "gt_ad_show_end";
        
                Dictionary<string, string> param = new Dictionary<string, string>();
        
                param.Add("ad_type","reward");
                param.Add("ad_position_type","多倍奖励");
                param.Add("ad_position","swim");
                // This is the last ad position; the show-end result rule is the same as for the
                // others.
                param.Add("result",pParam==1?"success":"fail");
                param.Add("code_id",CustomTTADManager.GetCodeID());

                SpecificCounter.SendEvent(eventName, param);
                
                break;
            }
            // ClickCount is accepted but sends nothing. Calling it has no effect beyond the
            // switch.
            case CounterEventType.ClickCount:
            {
                break;
            }
        }
      
    }
}
