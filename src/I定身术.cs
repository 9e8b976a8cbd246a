/// <summary>
/// Contract with a settable `_Is被定` flag and F_定身, which takes a time value.
/// </summary>
public interface I定身术
{
    bool _Is被定 { get; set; }

    void F_定身(float 时间);
}
