/*
 * Fills app models with fixed data: nine in-game environments, eight hint tips and three rate-us
 * levels. InitializeMocks runs the three fillers in sequence. Each filler builds a new collection
 * and assigns it to a model reached through _appInject, replacing whatever that model held before.
 * The fillers read nothing back from the models, so each can also be called on its own.
 */
using Modules.App.Services.Base;
using UnityEngine;
using Modules.App.Services.Resource.Prefabs.Const;
using Modules.App.Services.Const;

using Modules.App.Services.Resource.Sprites.Const;
using Modules.App.Services.Resource.Colors.Const;
using Modules.App.Data.Environments;
using System.Collections.Generic;

namespace Modules.App.Services.Mock
{
	/// <summary>
	/// In this service we fill up the models with production data
	/// which won't change regularly
	/// </summary>
	public class MockService:ServiceBase
	{
		#region Public methods

		/// <summary>
		/// Calling this again rebuilds all three collections and drops the previous ones.
		/// </summary>
		public void InitializeMocks() 
		{
			InitializeInGameEnvironments();
			InitializeTips();
			InitializeRateUsLevels();
		}    

		/// <summary>
		/// Tips are added in a fixed order that differs from the order the hint fields are declared
		/// in AppTexts. The order of this list is the order the model receives.
		/// </summary>
		public void InitializeTips()
		{
			var tips = new List<Modules.App.Data.Tips.Tip>();

			tips.Add (new Modules.App.Data.Tips.Tip {Key = AppTexts.Hint_ComboBoosters});
			tips.Add (new Modules.App.Data.Tips.Tip {Key = AppTexts.Hint_Match5CreateSuperBooster});
			tips.Add (new Modules.App.Data.Tips.Tip {Key = AppTexts.Hint_Match5_L_T});
			tips.Add (new Modules.App.Data.Tips.Tip {Key = AppTexts.Hint_PowerupShuffle});
			tips.Add (new Modules.App.Data.Tips.Tip {Key = AppTexts.Hint_PowerupSwapTwo});
			tips.Add (new Modules.App.Data.Tips.Tip {Key = AppTexts.Hint_PowerupRemoveOne});
			tips.Add (new Modules.App.Data.Tips.Tip {Key = AppTexts.Hint_PowerupRemoveLine});
			tips.Add (new Modules.App.Data.Tips.Tip {Key = AppTexts.Hint_PowerupRemove3Group3x3});

			// Assigns the list itself, not a copy.
			var tipModel = _appInject.TipsModel;
			tipModel.Tips = tips;
		}

		/// <summary>
		/// Environment Number runs from 1 to 9, and each header sprite, tint and rim color follows
		/// its own number. Footer sprites alternate between 1 and 2 for the first six entries and
		/// stay at 1 for entries 7 to 9. Array order matches Number, so index i holds Number i + 1.
		/// </summary>
		public void InitializeInGameEnvironments()
		{
			var inGameEnvironments = new InGameEnvironment[]
			{
				new InGameEnvironment()
				{ 	
					Number          = 1, 
					FooterSprite    = AppSprites.InGameBackFooter1,
					HeaderSprite    = AppSprites.InGameBackHeader1, 
					CatTintColor   = AppColors.CatTint1,
					CatRimColor    = AppColors.CatRim1
				},

				new InGameEnvironment()
				{ 	
					Number          = 2, 
					FooterSprite    = AppSprites.InGameBackFooter2,
					HeaderSprite    = AppSprites.InGameBackHeader2, 
					CatTintColor   = AppColors.CatTint2,
					CatRimColor    = AppColors.CatRim2
				},

				new InGameEnvironment()
				{ 	
					Number          = 3, 
					FooterSprite    = AppSprites.InGameBackFooter1,
					HeaderSprite    = AppSprites.InGameBackHeader3, 
					CatTintColor   = AppColors.CatTint3,
					CatRimColor    = AppColors.CatRim3
				},

				new InGameEnvironment()
				{ 	
					Number          = 4, 
					FooterSprite    = AppSprites.InGameBackFooter2,
					HeaderSprite    = AppSprites.InGameBackHeader4, 
					CatTintColor   = AppColors.CatTint4,
					CatRimColor    = AppColors.CatRim4
				},

				new InGameEnvironment()
				{ 	
					Number          = 5, 
					FooterSprite    = AppSprites.InGameBackFooter1,
					HeaderSprite    = AppSprites.InGameBackHeader5, 
					CatTintColor   = AppColors.CatTint5,
					CatRimColor    = AppColors.CatRim5
				},
				new InGameEnvironment()
				{ 	
					Number          = 6, 
					FooterSprite    = AppSprites.InGameBackFooter2,
					HeaderSprite    = AppSprites.InGameBackHeader6, 
					CatTintColor   = AppColors.CatTint6,
					CatRimColor    = AppColors.CatRim6
				},

				new InGameEnvironment()
				{ 	
					Number          = 7, 
					FooterSprite    = AppSprites.InGameBackFooter1,
					HeaderSprite    = AppSprites.InGameBackHeader7, 
					CatTintColor   = AppColors.CatTint7,
					CatRimColor    = AppColors.CatRim7
				},

				new InGameEnvironment()
				{ 	
					Number          = 8, 
					FooterSprite    = AppSprites.InGameBackFooter1,
					HeaderSprite    = AppSprites.InGameBackHeader8, 
					CatTintColor   = AppColors.CatTint8,
					CatRimColor    = AppColors.CatRim8
				},

				new InGameEnvironment()
				{ 	
					Number          = 9, 
					FooterSprite    = AppSprites.InGameBackFooter1,
					HeaderSprite    = AppSprites.InGameBackHeader9, 
					CatTintColor   = AppColors.CatTint9,
					CatRimColor    = AppColors.CatRim9
				},
			};


			// Replaces the model's array; nothing here sorts or validates it.
			var model = _appInject.EnvironmentModel;
			model.InGameEnvironments = inGameEnvironments;
		}

		/// <summary>
		/// Three entries, added in ascending order of Number: 9, 12, 17.
		/// </summary>
		public void InitializeRateUsLevels()
		{
			var rateUsLevels = new System.Collections.Generic.List<Modules.App.Data.RateUs.RateUsLevel>();

			rateUsLevels.Add(new Modules.App.Data.RateUs.RateUsLevel() { Number = 9 });
			rateUsLevels.Add(new Modules.App.Data.RateUs.RateUsLevel() { Number = 12 });
			rateUsLevels.Add(new Modules.App.Data.RateUs.RateUsLevel() { Number = 17 });

			// Assigned the same way as the tips list: a new list replaces the model's previous
			// one.
			var model = _appInject.RateUsModel;
			model.RateUsLevels = rateUsLevels;
		}
		#endregion
	}
}
