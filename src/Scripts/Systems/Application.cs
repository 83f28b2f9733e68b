namespace Game {
	/// <summary>
	/// アプリケーションの情報
	/// </summary>
	public static class Application {
		/// <summary>ユーザー名(未登録なら空)</summary>
		public static string UserName { get; set; } = string.Empty;
	}
}
