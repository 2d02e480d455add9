using System;
using UnityEngine;

/// <summary>
/// JsonUtility-style serialisation needs these public fields; their names must match the keys in
/// the server reply.
/// </summary>
[Serializable]
/// <summary>
/// 检验提货券信息及状态
/// </summary>
public class MCouponResults {
    /// <summary>
    /// 返回状态信息 success 成功 fail 失败
    /// </summary>
    public string state;
    /// <summary>
    /// 返回状态信息详细描述
    /// </summary>
    public string msg;
    /// <summary>
    /// 提货券号
    /// </summary>
    public string couponcode;
    /// <summary>
    /// 提货券领取信息
    /// </summary>
    public Receive_Info receiveinfo;
    /// <summary>
    /// 提货券信息
    /// </summary>
    public Coupon_Info couponinfo;
   
    /// <summary>
    /// MCouponResults构造函数
    /// </summary>
    public MCouponResults() {
        // receiveinfo and couponinfo are not created here and stay null until they are filled in.
        this.state = string.Empty;
        this.msg = string.Empty;
        this.couponcode = string.Empty;
    }
}

/// <summary>
/// Field names must match the JSON keys for serialisation to fill them.
/// </summary>
[Serializable]
/// <summary>
/// 提货券领取信息
/// </summary>
public class Receive_Info {
    /// <summary>
    /// 提货券领取ID
    /// </summary>
    public string couponreceiveid;
    /// <summary>
    /// 提货券ID
    /// </summary>
    public string couponid;
    /// <summary>
    /// 玩家ID
    /// </summary>
    public string usercode;
    /// <summary>
    /// 提货券号
    /// </summary>
    public string couponcode;
    /// <summary>
    /// 使用方式 10提货券未使用 20已使用
    /// </summary>
    public string usestate;
    /// <summary>
    /// 领取店ID
    /// </summary>
    public string fromshopid;

    /// <summary>
    /// Receive_Info构造函数
    /// </summary>
    public Receive_Info() {
        // All fields start empty rather than null, so they can be read before any data is filled
        // in.
        this.couponreceiveid = string.Empty;
        this.couponid = string.Empty;
        this.usercode = string.Empty;
        this.couponcode = string.Empty;
        this.usestate = string.Empty;
        this.fromshopid = string.Empty;
    }
}

/// <summary>
/// Has the same fields as MCouponResults minus the nested objects, for replies that carry no coupon
/// details.
/// </summary>
[Serializable]
/// <summary>
/// 检验提货券失败
/// </summary>
public class MCouponError {
    /// <summary>
    /// 返回状态信息 success 成功 fail 失败
    /// </summary>
    public string state;
    /// <summary>
    /// 返回状态信息详细描述
    /// </summary>
    public string msg;
    /// <summary>
    /// 提货券号
    /// </summary>
    public string couponcode;

    /// <summary>
    /// MCouponError构造函数
    /// </summary>
    public MCouponError() {
        state = string.Empty;
        msg = string.Empty;
        couponcode = string.Empty;
    }
}

/// <summary>
/// Holds only state and msg, so it can read a reply whether or not it carries coupon data.
/// </summary>
[Serializable]
/// <summary>
/// 检验提货券成功
/// </summary>
public class MCouponSucceed {
    /// <summary>
    /// 返回状态信息 success 成功 fail 失败
    /// </summary>
    public string state;
    /// <summary>
    /// 返回状态信息详细描述
    /// </summary>
    public string msg;

    /// <summary>
    /// MCouponSucceed构造函数
    /// </summary>
    public MCouponSucceed() {
        state = string.Empty;
        msg = string.Empty;
    }
}

/// <summary>
/// Field names must match the JSON keys for serialisation to fill them.
/// </summary>
[Serializable]
/// <summary>
/// 提货券信息
/// </summary>
public class Coupon_Info {
    /// <summary>
    /// 提货券ID
    /// </summary>
    public string couponid;
    /// <summary>
    /// 提货券名称
    /// </summary>
    public string couponname;
    /// <summary>
    /// 商品名称
    /// </summary>
    public string goodsname;
    /// <summary>
    /// 商品数量
    /// </summary>
    public string goodsnum;
    /// <summary>
    /// 截止时间
    /// </summary>
    public string endtime;

    /// <summary>
    /// Coupon_Info构造函数
    /// </summary>
    public Coupon_Info() {
        this.couponid = string.Empty;
        this.couponname = string.Empty;
        this.goodsname = string.Empty;
        this.goodsnum = string.Empty;
        this.endtime = string.Empty;
    }
}
