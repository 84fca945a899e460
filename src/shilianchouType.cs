/// <summary>
/// Values start at one, so an unset field, which is zero, matches no member.
/// </summary>
public enum shilianchouType
{
	shilianchouType_Coin_1 = 1,
	shilianchouType_Coin_10 = 2,
	shilianchouType_Diamond_1 = 3,
	shilianchouType_Diamond_10 = 4,
}
