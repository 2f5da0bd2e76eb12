/// <summary>
/// Marks a component that joins the logic's global events to a view.
/// </summary>
public interface IAssigner {
}
