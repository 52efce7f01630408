// Reads the detail pages of the orders passed in at the end (a JSON array of order numbers) in the
// account's own session. The result is what AmazonOrderScript.ReadDetails reads: for each order number
// its shipments, each a list of its items with title, ASIN, price and quantity. It runs as a promise
// (Runtime.evaluate with awaitPromise).
(async function (orders) {
    var productLinks = 'a[href*="/dp/"], a[href*="/gp/product/"]';

    function text(node) {
        return node ? node.textContent.replace(/\s+/g, ' ').trim() : '';
    }

    function asinOf(link) {
        var found = /\/(?:dp|gp\/product)\/([A-Z0-9]{10})/i.exec(link.getAttribute('href') || '');
        return found ? found[1].toUpperCase() : '';
    }

    function asinsIn(element) {
        var asins = {};
        element.querySelectorAll(productLinks).forEach(function (link) {
            var asin = asinOf(link);
            if (asin) asins[asin] = true;
        });
        return Object.keys(asins).length;
    }

    // The element of one item: the largest one around its link that names no other article.
    function itemElement(link, box) {
        var element = link;
        while (element.parentElement && element.parentElement !== box && asinsIn(element.parentElement) <= 1)
            element = element.parentElement;
        return element;
    }

    function items(box) {
        var seen = {};
        var result = [];
        box.querySelectorAll(productLinks).forEach(function (link) {
            // the picture of an article links to it too, without its title
            var asin = asinOf(link);
            var title = link.querySelector('img') ? '' : text(link);
            if (!asin || !title || seen[asin]) return;
            seen[asin] = true;
            var element = itemElement(link, box);
            var item = {
                title: title,
                asin: asin,
                price: text(element.querySelector('.a-price .a-offscreen, .a-color-price'))
            };
            var quantity = parseInt(text(element.querySelector('.od-item-view-qty, .item-view-qty, .product-image__qty')), 10);
            if (quantity > 0) item.quantity = quantity;
            result.push(item);
        });
        return result;
    }

    // The shipments of a detail page: the innermost boxes that name articles, else the page as one.
    function shipments(page) {
        var boxes = Array.prototype.slice.call(page.querySelectorAll('.shipment, .delivery-box, [data-component="shipments"] .a-box'))
            .filter(function (box) { return asinsIn(box) > 0; });
        boxes = boxes.filter(function (box) {
            return !boxes.some(function (other) { return other !== box && box.contains(other); });
        });
        if (boxes.length === 0) boxes = [page.body];
        return boxes.map(items).filter(function (list) { return list.length > 0; });
    }

    var result = {};
    for (var i = 0; i < orders.length; i++) {
        var response = await fetch('/gp/your-account/order-details?orderID=' + encodeURIComponent(orders[i]),
            { credentials: 'include' });
        if (!response.ok) continue;
        var page = new DOMParser().parseFromString(await response.text(), 'text/html');
        result[orders[i]] = shipments(page);
    }
    return result;
})(__ORDERS__)
