/*
 * Scrape QTE data plus a picker that returns a random template name.
 */
using UnityEngine;
using System;

[Serializable]
public class ScrapeQTESettings {

		public GameObject SpecialParticleEffect;

		public string[] scrapeTemplateNames;

		public float acceptanceMinThreashold = 0.95f;

		public int eraserSize = 10;
		
		public string GetRandomScrape() {

				// An empty array yields string.Empty; the integer Random.Range excludes its upper
				// bound, so the index always stays in range.
				if (scrapeTemplateNames.Length > 0) {
						return scrapeTemplateNames [UnityEngine.Random.Range (0, scrapeTemplateNames.Length)];
				}

				return string.Empty;
		}
}
