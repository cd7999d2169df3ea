/// <summary>
/// Material of a constraint: mat1, mat2 and mat3 of the material menu
/// </summary>
public enum ConstraintType
{
	Wood,
	Steel,
	SteelCable
}
