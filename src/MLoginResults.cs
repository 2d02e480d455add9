/*
 * Serializable shapes for a login reply: an error with a state and a message, and a full result
 * with a child flag, a login name, nested player details and a shop child record. Every field is
 * text, the status included, and the constructors start the strings as empty.
 */
using System;

[Serializable]
public class MLoginError
{
    public string state;
    public string msg;

    public MLoginError()
    {
        state = string.Empty;
        msg = string.Empty;
    }
}

[Serializable]
public class MLoginResults
{
    public string state;
    public string msg;
    public string ischild;
    public string loginname;

    public Player_Info playerinfo;
    public Shop_Child shopchild;

    /// <summary>
    /// The constructor leaves playerinfo and shopchild unset, so they stay null unless a
    /// deserializer or a caller fills them.
    /// </summary>
    public MLoginResults()
    {
        state = string.Empty;
        msg = string.Empty;
        ischild = string.Empty;
        loginname = string.Empty;
    }
}

[Serializable]
public class Player_Info
{
    public string token;
    public string usercode;
    public string playername;
    public string nickname;
    public string city;
    public string phonenumber;
    public string selfnote;

    public Player_Info()
    {
        token = string.Empty;
        usercode = string.Empty;
        playername = string.Empty;
        nickname = string.Empty;
        city = string.Empty;
        phonenumber = string.Empty;
        selfnote = string.Empty;
    }
}

[Serializable]
public class Shop_Child
{
    public string childcode;
    public string loginname;
    public string name;
    public string childright;

    public Shop_Child()
    {
        childcode = string.Empty;
        loginname = string.Empty;
        name = string.Empty;
        childright = string.Empty;
    }
}
