/// <summary>
/// Stores doubles in a fixed-size array whose size and indexes arrive as doubles and are truncated
/// to int, so index 4.7 reads element 4.
/// </summary>
public sealed class SampleBuffer {
    public double[] Values;
    public SampleBuffer() {
        Values = new double[3200];
    }
    public SampleBuffer(double size) {
        Values = new double[(int)size];
    }
    public double GetValue(double index) {
        return Values[(int)index];
    }
    public void SetValue(double index, double value) {
        Values[(int)index] = value;
    }
}
