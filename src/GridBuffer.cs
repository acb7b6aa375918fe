/// <summary>
/// Holds a fixed-size two-dimensional grid of doubles, taking row and column indexes as doubles and
/// truncating them to int on each read or write.
/// </summary>
public sealed class GridBuffer {
    public double[,] Cells;
    public GridBuffer() {
        Cells = new double[512, 512];
    }
    public GridBuffer(double rows) {
        // Only the row count is given here, so every row gets 50 columns.
        Cells = new double[(int)rows, 50];
    }
    public GridBuffer(double rows, double columns) {
        Cells = new double[(int)rows, (int)columns];
    }
    public double GetCell(double row, double column) {
        return Cells[(int)row, (int)column];
    }
    public void SetCell(double row, double column, double value) {
        Cells[(int)row, (int)column] = value;
    }
}
