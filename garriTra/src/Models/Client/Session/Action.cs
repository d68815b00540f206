/*
 * Defines two immutable records: Dialog holds five text values for a prompt with OK and cancel
 * choices, and Action pairs an ActionKind with a Dialog and a Data string. Values live in readonly
 * fields set by the constructor or init accessors, so a with-expression copies and replaces single
 * values.
 */
using System;

namespace garriTra.Models.Client.Session;

public record Dialog
{
    /// <summary>
    /// Record equality and hashing compare these fields, so two Dialogs with the same five strings
    /// are equal; no value is checked for null.
    /// </summary>
    private readonly string _Icon;
    private readonly string _Title;
    private readonly string _Message;
    private readonly string _OkContent;
    private readonly string _CancelContent;

    public Dialog(string Icon, string Title, string Message, string OkContent, string CancelContent)
    {
        _Icon          = Icon;
        _Title         = Title;
        _Message       = Message;
        _OkContent     = OkContent;
        _CancelContent = CancelContent;
    }

    public string Icon
    {
        get => _Icon;
        init => _Icon = value;
    }

    public string Title
    {
        get => _Title;
        init => _Title = value;
    }

    public string Message
    {
        get => _Message;
        init => _Message = value;
    }

    public string OkContent
    {
        get => _OkContent;
        init => _OkContent = value;
    }

    public string CancelContent
    {
        get => _CancelContent;
        init => _CancelContent = value;
    }

    public void Deconstruct(out string Icon, out string Title, out string Message, out string OkContent, out string CancelContent)
    {
        Icon          = this.Icon;
        Title         = this.Title;
        Message       = this.Message;
        OkContent     = this.OkContent;
        CancelContent = this.CancelContent;
    }
}

/// <summary>
/// Inside this namespace this record hides System.Action, so delegate uses here need the full name.
/// </summary>
public record Action
{
    private readonly ActionKind _Type;
    private readonly Dialog _Dialog;
    private readonly string _Data;

    public Action(ActionKind Type, Dialog Dialog, string Data)
    {
        _Type   = Type;
        _Dialog = Dialog;
        _Data   = Data;
    }

    public ActionKind Type
    {
        get => _Type;
        init => _Type = value;
    }

    public Dialog Dialog
    {
        get => _Dialog;
        init => _Dialog = value;
    }

    public string Data
    {
        get => _Data;
        init => _Data = value;
    }

    /// <summary>
    /// Output order matches the constructor, so var (type, dialog, data) = action; unpacks it.
    /// </summary>
    public void Deconstruct(out ActionKind Type, out Dialog Dialog, out string Data)
    {
        Type   = this.Type;
        Dialog = this.Dialog;
        Data   = this.Data;
    }
}
