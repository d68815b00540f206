/*
 * A value setting driven by a user-typed arithmetic expression, evaluated for each index with
 * DataTable.Compute.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Plugins.AnimationSequence.Models;

[DataContract]
public class CustomValueSettingViewModel : ValueSetting {
    private readonly DataTable _dataTable;
    private string _expression;
    private readonly ValueSettingKind _kind;

    public CustomValueSettingViewModel() {
        _dataTable = new DataTable();
        _kind = ValueSettingKind.Custom;
    }

    [DataMember]
    public string Expression {
        get => _expression;
        set => SetProperty(ref _expression, value, nameof(Expression));
    }

    [DataMember]
    public override ValueSettingKind Kind => _kind;

    public override double GetValue(int index) {
        // A new instance has no expression, so it yields 0 for every index.
        if (Expression == null) {
            return 0;
        }

        // Each '#' stands for the index, e.g. "# * 0.5 + 1" at index 4 becomes "4 * 0.5 + 1",
        // which computes to 3; text Compute cannot parse throws here.
        var apply = Expression.Replace("#", index.ToString());

        return Convert.ToDouble(_dataTable.Compute(apply, string.Empty));
    }
}
