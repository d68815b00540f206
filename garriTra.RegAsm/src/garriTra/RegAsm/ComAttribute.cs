namespace garriTra.RegAsm;

/// <summary>
/// com addin attribute
/// </summary>
public class ComAttribute {
    private readonly string addinId;
    private readonly string name;
    private readonly string description;

    public ComAttribute(string id, string name, string description) {
        this.addinId = id;
        this.name = name;
        this.description = description;
    }

    /// <summary>
    /// add-in id of com
    /// </summary>
    public string Id {
        get {
            return this.addinId;
        }
    }

    /// <summary>
    /// ProgId of the com class; the add-in id is the ProgId
    /// </summary>
    public string ProgId {
        get {
            return this.addinId;
        }
    }

    public string Name {
        get {
            return this.name;
        }
    }

    public string Description {
        get {
            return this.description;
        }
    }
}
