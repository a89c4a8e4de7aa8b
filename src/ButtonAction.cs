/*
 * Names button actions as enum values; None is zero, so an unset field of this type defaults to
 * it.
 */
using UnityEngine;

public enum ButtonAction
{
    None,
    SwitchState,
    SwitchScene,
    SwitchSound,
    MoreApps,
    RateUs,
    CustomerSupport,
    PrivacyPolicy,
    Restore,
    EnterPlay,
    ResumePlay,
    SwipeHand,
    StartAnimation,
    StopAnimation,
    Open,
    Close,
    Switch,
    GetRewardByAd,
    FeatureAd,
    PurchaseCat
}
