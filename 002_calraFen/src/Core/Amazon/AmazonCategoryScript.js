// Reads the category path of the articles passed in at the end (a JSON array of ASINs) from their
// product pages, in the account's own session. The result is what AmazonOrderScript.ReadCategoryPaths
// reads: for each ASIN the levels of the page's breadcrumb, from the top. It runs as a promise
// (Runtime.evaluate with awaitPromise).
(async function (asins) {
    var result = {};
    for (var i = 0; i < asins.length; i++) {
        var response = await fetch('/dp/' + encodeURIComponent(asins[i]), { credentials: 'include' });
        if (!response.ok) continue;
        var page = new DOMParser().parseFromString(await response.text(), 'text/html');
        var levels = [];
        page.querySelectorAll('#wayfinding-breadcrumbs_feature_div li a, #wayfinding-breadcrumbs_container li a')
            .forEach(function (link) {
                var level = link.textContent.replace(/\s+/g, ' ').trim();
                if (level) levels.push(level);
            });
        result[asins[i]] = levels;
    }
    return result;
})(__ASINS__)
