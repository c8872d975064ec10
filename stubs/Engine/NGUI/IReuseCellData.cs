// Stand-in for the reuse grid's IReuseCellData: the data of one row of a UIReuseGrid, by index.
public interface IReuseCellData
{
	int Index { get; set; }
}
